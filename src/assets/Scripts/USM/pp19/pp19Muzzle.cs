/*
 * Muzzle-part state machine for the pp19, shared by two instances: the muzzle device and the
 * silencer, told apart by comparing against the references on pp19GameCtrl.instance. Only one can
 * go on at a time, because a detached part enters attached_move only while the other part is
 * detached. Movement runs along local x at toAngle, and the seated point is the first child of
 * predetachedBounds. A released attached part springs back to fromAngle, while releasing it during
 * attached_move drops it off.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19Muzzle : DetailController
    {
		public enum State { detached, attached_move, attached }

		public State state = State.attached;

		public GameObject detachedBounds;
		public GameObject predetachedBounds;

		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundAttach;
		public AudioClip soundDetach;

		public override void onStart ()
		{
			base.onStart ();
		}

		public override void onAllDetach ()
		{
			Detach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			base.onAllDetach ();
		}

		public override void onAllAttach ()
		{
			// On full assembly only the muzzle instance is fitted; the silencer is left detached
			// and falls freely.
			if (this == pp19GameCtrl.instance.pp19MuzzleObj) {
				Attach ();
				gameObject.transform.localEulerAngles = fromAngle;
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			} else {
				Detach ();
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			}
			base.onAllAttach ();
		}

		public void Detach() {
			state = State.detached;
			moveBoundsObj = detachedBounds;
		}
		public void AttachMove() {
			state = State.attached_move;
			moveBoundsObj = predetachedBounds;
		}
		public void Attach() {
			state = State.attached;
			moveBoundsObj = predetachedBounds;
			gameObject.transform.position = predetachedBounds.transform.GetChild (0).transform.position;
			onTouchUp ();
		}

		/// <summary>
		/// Returns the counterpart; any instance that is not the muzzle gets the muzzle back.
		/// </summary>
		pp19Muzzle getOther() {
			if (this == pp19GameCtrl.instance.pp19MuzzleObj)
				return pp19GameCtrl.instance.pp19SilencerObj;
			return pp19GameCtrl.instance.pp19MuzzleObj;
		}

		void CheckState() {
			if (state == State.detached) {
				if (getLocalMoveDirection ().x > 0 && isPointCollidesFromCamera (predetachedBounds.GetComponent<Collider> (), gameObject.transform.position)) {
					// Rounded X must equal toAngle.x, so the part has to be turned to the mounting
					// angle before it can connect.
					if (Mathf.Round (gameObject.transform.localEulerAngles.x) == toAngle.x && getOther ().state == State.detached) {
						AttachMove ();
						GetComponent<AudioSource> ().PlayOneShot (soundConnect);
					}
				}
			} else if (state == State.attached_move) {
				// Pulling back in -x to the exact bounds origin at toAngle.x takes the part off.
				if (getLocalMoveDirection ().x < 0 && predetachedBounds.transform.position == gameObject.transform.position) {
					if (Mathf.Round (gameObject.transform.localEulerAngles.x) == toAngle.x) {
						Detach ();
						game.moveDetachingProgress (3);
						GetComponent<AudioSource> ().PlayOneShot (soundDetach);
					}
				}
				// Pushing in +x to the first child at toAngle.x seats the part.
				if (getLocalMoveDirection ().x > 0 && predetachedBounds.transform.GetChild (0).transform.position == gameObject.transform.position) {
					if (Mathf.Round (gameObject.transform.localEulerAngles.x) == toAngle.x) {
						Attach ();
						game.moveAttachingProgress (6);
						GetComponent<AudioSource> ().PlayOneShot (soundAttach);
					}
				}
			} else if (state == State.attached && touchedDown) {
				// Only while held: at toAngle.x, a pull in -x frees the part into sliding.
				if (Mathf.Round (gameObject.transform.localEulerAngles.x) == toAngle.x && getLocalMoveDirection ().x < 0) {
					AttachMove ();
					GetComponent<AudioSource> ().PlayOneShot (soundDisconnect);
				}
			}
		}

		public override void onTouchUp ()
		{
			base.onTouchUp ();
			// Letting go halfway counts as a removal, with the same progress step of 3 as in
			// CheckState.
			if (state == State.attached_move) {
				Detach ();
				game.moveDetachingProgress (3);
			}
			if (state == State.attached)
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
			if (touchedDown) {
				if (state == State.detached) {
					freeMove (toAngle);
				} else if (state == State.attached_move) {
					deltaMove (toAngle);
				} else if (Mathf.Round (gameObject.transform.localEulerAngles.x) != toAngle.x) {
					SpringRotate (500 * Time.deltaTime, toAngle);
				}
			} else {
				if (state == State.attached && Mathf.Round (gameObject.transform.localEulerAngles.x) != fromAngle.x) {
					SpringRotate (500 * Time.deltaTime, fromAngle);
				}
			}
			CheckState ();
		}
	}
}
