/*
 * Drag-and-drop magazine for the pp19, run as a four-state machine. In detached it moves freely
 * inside detachedBounds, in attached_move it slides along predetachedBounds, in attached_rotate it
 * turns into the lock, and in attached it is seated. Each onUpdate moves or rotates the part by
 * state while it is touched, or springs it back to fromAngle when it is attached and released;
 * CheckState then switches state from the move direction, the exact position and the rounded Y
 * angle. Transitions open or release the shared magazine lock on pp19GameCtrl.instance, and full
 * removal or seating reports progress to game.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19Magazine : DetailController
    {
		public enum State { detached, attached_move, attached_rotate, attached }

		public State state = State.attached;

		public GameObject detachedBounds;
		public GameObject predetachedBounds;
		public GameObject reloadObject;

		public pp19MagazineBullets pp19MagazineBulletsObj;
		public bool isReloadOnDetach;

		public AudioClip soundAttach;
		public AudioClip soundConnect;
		public AudioClip soundRemove;
		public AudioClip soundReload;

		public override void onStart ()
		{
			base.onStart ();
		}

		public override void onAllDetach ()
		{
			Detach ();
			// Non-kinematic, so the freed magazine falls under physics.
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			base.onAllDetach ();
		}

		public override void onAllAttach ()
		{
			Attach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			base.onAllAttach ();
		}

		public override void OnCollision (Collision collision)
		{
			base.OnCollision (collision);
			// ReloadAll returns false when the magazine is already full, so a full magazine that
			// touches reloadObject stays put. Otherwise it is refilled, forced to detached and
			// plays the reload clip.
			if (isReloadOnDetach && collision.gameObject == reloadObject) {
				if (pp19MagazineBulletsObj.ReloadAll ()) {
					onAllDetach ();
					GetComponent<AudioSource> ().PlayOneShot (soundReload);
				}
			}
		}

		public void Detach() {
			state = State.detached;
			moveBoundsObj = detachedBounds;
			pp19GameCtrl.instance.akMagLockObj.Release ();
		}
		public void AttachMove() {
			state = State.attached_move;
			moveBoundsObj = predetachedBounds;
			pp19GameCtrl.instance.akMagLockObj.Release ();
		}
		public void AttachRotate() {
			state = State.attached_rotate;
			moveBoundsObj = predetachedBounds;
			pp19GameCtrl.instance.akMagLockObj.Open ();
			// Turning into the lock takes out any round the emitter is holding in its magazin
			// state.
			if (pp19GameCtrl.instance.pp19BulletEmmiterObj.state == BulletEmmiter.State.magazin)
				pp19GameCtrl.instance.pp19BulletEmmiterObj.Unload ();
			GetComponent<AudioSource> ().PlayOneShot (soundConnect);
		}
		public void Attach() {
			state = State.attached;
			moveBoundsObj = predetachedBounds;
			// Snaps to the seated pose: fromAngle rotation at the position of predetachedBounds'
			// first child. onTouchUp then makes the body kinematic, because state is already
			// attached.
			gameObject.transform.localEulerAngles = fromAngle;
			gameObject.transform.position = predetachedBounds.transform.GetChild (0).transform.position;
			onTouchUp ();
			pp19GameCtrl.instance.akMagLockObj.Release ();
		}

		void CheckState() {
			if (state == State.detached) {
				// Re-entering the slot needs positive local x and z movement, a position inside
				// predetachedBounds as seen from the camera, and a Y angle that rounds to
				// fromAngle.y.
				if (getLocalMoveDirection ().x > 0 && getLocalMoveDirection ().z > 0 && isPointCollidesFromCamera (predetachedBounds.GetComponent<Collider> (), gameObject.transform.position)) {
					if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
						AttachMove ();
					}
				}
			} else if (state == State.attached_move) {
				// Sitting exactly on the bounds origin while pulling back in -x and -z, with Y at
				// toAngle.y, counts as removal.
				if (getLocalMoveDirection ().x < 0 && getLocalMoveDirection ().z < 0 && predetachedBounds.transform.position == gameObject.transform.position) {
					if (Mathf.Round (gameObject.transform.localEulerAngles.y) == toAngle.y) {
						Detach ();
						game.moveDetachingProgress (1);
						GetComponent<AudioSource> ().PlayOneShot (soundRemove);
					}
				}
				// Reaching the first child, the inner end, while moving in +x starts the rotation
				// stage.
				if (getLocalMoveDirection ().x > 0 && predetachedBounds.transform.GetChild (0).transform.position == gameObject.transform.position) {
					AttachRotate ();
				}
			} else if (state == State.attached_rotate) {
				// Turning back to toAngle.y while moving in -x returns to sliding; turning to
				// fromAngle.y seats the magazine.
				if (getLocalMoveDirection ().x < 0 && Mathf.Round (gameObject.transform.localEulerAngles.y) == toAngle.y) {
					AttachMove ();
				} else if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
					Attach ();
					game.moveAttachingProgress (7);
					GetComponent<AudioSource> ().PlayOneShot (soundAttach);
				}
			} else if (state == State.attached) {
				// Unseats only after more than 10 degrees past fromAngle.y. For example, with
				// fromAngle.y = 90 the Y angle must exceed 100.
				if (gameObject.transform.localEulerAngles.y > fromAngle.y + 10) {
					AttachRotate ();
				}
			}
		}

		public override void onTouchUp ()
		{
			base.onTouchUp ();
			if (state == State.attached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			} else if (state != State.detached) {
				Detach ();
				game.moveDetachingProgress (1);
			}
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
			if (touchedDown) {
				if (state == State.detached) {
					freeMove (fromAngle);
				} else if (state == State.attached_move) {
					deltaMove (toAngle);
				} else {
					Rotate ();
				}
				if (state == State.attached) {
					// While the magazine is held in attached state the lock stays open. After
					// release the 720 degrees per second spring-back releases the lock again.
					pp19GameCtrl.instance.akMagLockObj.Open ();
				}
			} else if (state == State.attached) {
				SpringRotate (720 * Time.deltaTime, fromAngle);
				pp19GameCtrl.instance.akMagLockObj.Release ();
			}
			// Runs after movement every frame, so transitions see this frame's position and angle.
			CheckState ();
		}
	}
}
