/*
 * Moves this part through three states (detached, attached_move, attached) and moves ZashyolkaObj
 * between two marker positions. Each onUpdate first moves the part if it is touched, then calls
 * CheckState. CheckState picks a transition from the local drag direction, the part's position and
 * its rounded y angle, and plays a clip. Every transition switches moveBoundsObj between
 * detachedBounds and predetachedBounds. Detach and Attach also report progress to game. Touching
 * the part pushes ZashyolkaObj to ZashyolkaPushedPos, and releasing it puts ZashyolkaObj back at
 * ZashyolkaOpenedPos.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts {
	public class VSSPriklad : DetailController {
		public GameObject detachedBounds;
		public GameObject predetachedBounds;
		public GameObject ZashyolkaObj;
		public GameObject ZashyolkaOpenedPos;
		public GameObject ZashyolkaPushedPos;

		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundAttach;
		public AudioClip soundDetach;

		public enum State {detached, attached_move, attached}
		public State state = State.attached;

		public override void onStart(){
			base.onStart ();
			ZashyolkaOpen ();
		}

		public override void onAllDetach(){
			Detach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			
			base.onAllDetach ();
		}

		public override void onAllAttach(){
			Attach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			
			base.onAllAttach ();
		}

		public void Detach(){
			state = State.detached;
			moveBoundsObj = detachedBounds;			
			// Detach reports 13 every time it runs, and that includes each release while the part
			// is detached, because onTouchUp calls Detach again.
			game.moveDetachingProgress (13);
		}

		public void AttachMove(){
			state = State.attached_move;
			moveBoundsObj = predetachedBounds;
		}

		public void Attach(){
			state = State.attached;
			moveBoundsObj = predetachedBounds;
			// The attached states are dragged at fromAngle, so Attach snaps the angle to
			// fromAngle, while the detached state uses toAngle.
			gameObject.transform.localEulerAngles = fromAngle;
			
			gameObject.transform.position = predetachedBounds.transform.GetChild (0).transform.position;
			// Calling onTouchUp here reopens ZashyolkaObj and, because state is already attached,
			// makes the body kinematic.
			onTouchUp ();
			game.moveAttachingProgress (1);
		}

		/// <summary>
		/// The three checks are separate ifs, so one call can run a transition and then the next
		/// state's check. After Attach the attached check does not fire at once, because Attach has
		/// just snapped the part onto child 0.
		/// </summary>
		void CheckState(){
			
			if (state == State.detached) {
				if (getLocalMoveDirection().x < 0 && isPointCollidesFromCamera (predetachedBounds.GetComponent<Collider> (), gameObject.transform.position)) {
					
					// The rounded local y must equal toAngle.y. For example, 89.6 rounds to 90 and
					// matches a toAngle.y of 90, while 89.4 rounds to 89 and does not.
					if (Mathf.Round (gameObject.transform.localEulerAngles.y) == toAngle.y) {
						AttachMove ();
						
						GetComponent<AudioSource> ().PlayOneShot (soundConnect);
					}
				}
			}

			if (state == State.attached_move) {
				// Unity's Vector3 == is approximate, so these position tests pass once the part
				// sits on predetachedBounds, or on its child 0, within that tolerance.
				if (getLocalMoveDirection().x > 0 && predetachedBounds.transform.position == gameObject.transform.position) {
					
					if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
						Detach ();
						
						GetComponent<AudioSource> ().PlayOneShot (soundDetach);
					}
				}
				
				if (getLocalMoveDirection().x < 0 && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position) {
					
					if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
						Attach ();
						
						GetComponent<AudioSource> ().PlayOneShot (soundAttach);
					}
				}	
			}	
			
			if (state == State.attached) {
				if (getLocalMoveDirection().x > 0 && predetachedBounds.transform.GetChild(0).transform.position != gameObject.transform.position) {
					AttachMove ();
					
					GetComponent<AudioSource> ().PlayOneShot (soundDisconnect);
				}				
			}
		}

		public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex){
			base.onTouchDown (touch_position, pivot_point, touchIndex);
			ZashyolkaPush();
		}

		public override void onTouchUp(){
			base.onTouchUp ();
			ZashyolkaOpen ();
			if (state != State.detached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			} else {
				Detach();
			}
		}

		public override void onUpdate(){
			base.onUpdate ();

			// A loose part moves with freeMove at toAngle. Any attached state is dragged with
			// deltaMove at fromAngle.
			if (touchedDown) {
				if (state == State.detached) {
					freeMove (toAngle);
				} else {
					deltaMove(fromAngle);
				}
			}

			
			CheckState ();
		}

		void ZashyolkaOpen(){
			ZashyolkaObj.transform.position = ZashyolkaOpenedPos.transform.position;
		}
		
		void ZashyolkaPush(){
			ZashyolkaObj.transform.position = ZashyolkaPushedPos.transform.position;
		}

	}
}
