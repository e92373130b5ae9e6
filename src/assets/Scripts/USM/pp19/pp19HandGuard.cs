/*
 * Runs the detachable hand guard as three states, each bound to its own move-bounds object.
 * onUpdate moves it by touch or springs it when released. CheckState then changes state from drag
 * direction and exact position matches. Attached and predetached swap back and forth. Predetached
 * goes to detached at the end child bound. Detached returns to predetached when dropped over the
 * child collider at the right angle. The rigidbody is kinematic unless the guard is detached and
 * untouched.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19HandGuard : DetailController
    {
		public enum State { detached, predetached, attached }

		public State state = State.attached;

		public GameObject detachedBounds;
		public GameObject predetachedBounds;
		public GameObject attachedBounds;

		public AudioClip soundAttach;
		public AudioClip soundDetach;
		public AudioClip soundPreDetach;
		public AudioClip soundConnect;

		public override void onStart ()
		{
			base.onStart ();
		}

		public override void onAllDetach ()
		{
			Detach ();
			// Detach runs while the touch state is unchanged, then physics is forced on.
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			base.onAllDetach ();
		}

		public override void onAllAttach ()
		{
			Attach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			base.onAllAttach ();
		}

		public void Detach() {
			state = State.detached;
			moveBoundsObj = detachedBounds;
			// A detached guard still being held stays kinematic until onTouchUp.
			if (!touchedDown)
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
		}
		public void PreDetach() {
			state = State.predetached;
			moveBoundsObj = predetachedBounds;
		}
		public void Attach() {
			state = State.attached;
			moveBoundsObj = attachedBounds;
			// Snaps to the attached pose so later equality checks against the bounds match.
			gameObject.transform.localEulerAngles = toAngle; 
			gameObject.transform.position = attachedBounds.transform.position;
		}


		void CheckState() {
			if (state == State.attached) {
				if (getLocalMoveDirection ().x < 0) {
					// Leaves only when dragged negative x and positive z at the predetached bounds
					// position.
					if (getLocalMoveDirection ().z > 0 && predetachedBounds.transform.position == gameObject.transform.position) {
						PreDetach ();
						GetComponent<AudioSource> ().PlayOneShot (soundPreDetach);
					} 
				} 
			} else if (state == State.predetached) {
				if (gameObject.transform.position == predetachedBounds.transform.position) {
					if (getLocalMoveDirection ().z < 0) {
						if (getLocalMoveDirection ().x > 0) {
							Attach ();
							game.moveAttachingProgress (1);
							GetComponent<AudioSource> ().PlayOneShot (soundAttach);
						}
					}
				}
				if (getLocalMoveDirection ().z > 0 && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position) {
					Detach ();
					// Detaching advances detaching progress by 7 and attaching back adds 1.
					game.moveDetachingProgress (7);
					GetComponent<AudioSource> ().PlayOneShot (soundDetach);
				}  
			} else if (state == State.detached) {
				if (getLocalMoveDirection ().z < 0) {
					if (isPointCollidesFromCamera (predetachedBounds.transform.GetChild (0).GetComponent<Collider>(), gameObject.transform.position)) {
						// The rounded Y must equal fromAngle.y exactly, so the guard reconnects
						// only at that angle.
						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
							PreDetach ();
							GetComponent<AudioSource> ().PlayOneShot (soundConnect);
						}
					}
				} 
			}
		}

		public override void onTouchUp ()
		{
			base.onTouchUp ();
			// Once the guard is released, it is kinematic again unless it is detached.
			if (state != State.detached)
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
			if (touchedDown) {
				if (state == State.detached) {
					freeMove (fromAngle);
				} else if (state == State.predetached) {
					deltaMove (toAngle);
					// Rotation runs opposite to position, e.g. 0.25 along the bounds gives 0.75 of
					// the rotation.
					setFromToAnglePercentRotation (1, 1f - getInCurrentBoundsPercentPosition());
				} else {
					deltaMove (toAngle);
				}
			} else {
				if (state == State.attached && transform.position != attachedBounds.transform.position) {
					springMove (transform.forward * Time.deltaTime, toAngle);
				}
				// At or below 0.4 it springs forward and right, above 0.4 back along negative
				// right.
				if (state == State.predetached && getInCurrentBoundsPercentPosition() <= 0.4f) {
					springMove ((transform.right+transform.forward) * Time.deltaTime, toAngle);
				}
				if (state == State.predetached && getInCurrentBoundsPercentPosition() > 0.4f) {
					springMove (-transform.right* Time.deltaTime, toAngle);
				}
			}
			CheckState ();
		}
	}
}
