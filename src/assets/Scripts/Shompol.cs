/*
 * Drives a part that the user drags along its local x axis through three states: detached,
 * attached_move and attached. onUpdate moves it according to its state, then CheckState switches
 * state from the drag direction and the part's position relative to three bound objects. Each
 * switch plays a sound. Detach and Attach also report progress to game and pick the moveBoundsObj
 * used by the movement code.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class Shompol : DetailController {
		
		public GameObject detachedBounds;
		public GameObject preattachedBounds;
		public GameObject attachedBounds;

		public AudioClip soundAttach;
		public AudioClip soundDetach;
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;

		/// <summary>
		/// attached_move is the middle step: the part is on its track but not seated. Both leaving
		/// and seating pass through it.
		/// </summary>
		public enum State { detached, attached_move, attached };
		public State state = State.attached;
		
		public override void onStart () {
			base.onStart ();
		}
		
		public override void onAllDetach () {
			Detach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			base.onAllDetach ();
		}
		
		public override void onAllAttach () {
			Attach ();
			gameObject.transform.position = attachedBounds.transform.GetChild (0).transform.position;
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			base.onAllAttach ();
		}
		
		
		/// <summary>
		/// Also called from onTouchUp whenever the part is released while detached, so the progress
		/// report runs again on each such release.
		/// </summary>
		public void Detach () {
			state = State.detached;
			moveBoundsObj = detachedBounds;
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0.2f;
			game.moveDetachingProgress (4);
		}
		public void AttachMove () {
			state = State.attached_move;
			moveBoundsObj = preattachedBounds;
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0.2f;
		}
		public void Attach () {
			state = State.attached;
			moveBoundsObj = attachedBounds;
			gameObject.transform.localEulerAngles = toAngle;
			// The first CapsuleCollider has radius 0.2 in both loose states and shrinks to 0 only
			// when seated.
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0;
			game.moveAttachingProgress (7);
		}
		
		protected virtual void CheckState () {
			if (state == State.detached) {
				// Engaging requires dragging in +x while the part's position, seen from the
				// camera, falls inside the preattachedBounds collider.
				if (getLocalMoveDirection ().x > 0.0f && isPointCollidesFromCamera (preattachedBounds.GetComponent<Collider> (), this.gameObject.transform.position)) {
					AttachMove ();
					GetComponent<AudioSource> ().PlayOneShot (soundConnect);
				}
			}
			if (state == State.attached_move) {
				// Both exits from attached_move require the part to sit exactly on a bound's
				// position. Pulling back in -x at preattachedBounds detaches it, and pushing in +x
				// at attachedBounds seats it.
				if (getLocalMoveDirection ().x < 0.0f && preattachedBounds.transform.position == gameObject.transform.position) {
					Detach ();
					GetComponent<AudioSource> ().PlayOneShot (soundDetach);
				}
				if (attachedBounds.transform.position == gameObject.transform.position) {
					if (getLocalMoveDirection ().x > 0.0f) {
						Attach ();
						GetComponent<AudioSource> ().PlayOneShot (soundAttach);
					}
				}
			}
			if (state == State.attached) {
				if (getLocalMoveDirection ().x < 0.0f && attachedBounds.transform.position == gameObject.transform.position) {
					AttachMove ();
					GetComponent<AudioSource> ().PlayOneShot (soundDisconnect);
				}
			}
		}
		
		/// <summary>
		/// After release, a part on its track stays kinematic where it is. A part released while
		/// detached is re-detached instead.
		/// </summary>
		public override void onTouchUp () {
			base.onTouchUp ();
			if (state == State.attached_move || state == State.attached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			} else {
				Detach ();
			}
		}
		
		public override void onUpdate () {
			base.onUpdate ();
			if (touchedDown) {
				if (state == State.detached) {
					freeMove (fromAngle);
				} else {
					deltaMove (toAngle);
				}
			} else if (state == State.attached) {
				// When seated and untouched, the part springs along its parent's right axis until
				// it reaches the first child of attachedBounds, which is the seated position
				// onAllAttach snaps to.
				if (gameObject.transform.position != attachedBounds.transform.GetChild (0).transform.position) {
					springMove (base.transform.parent.right, toAngle);
				}
			}
			CheckState ();
		}
	}
}
