/*
 * Moves this spring through five states: detached, preattached, preattached_rotate,
 * attached_unlock and attached. Each state has its own bounds object. While touched, onUpdate
 * moves the spring according to its state. When released, it springs back along parent.right or
 * rotates toward toAngle. CheckState then chooses the next state, and springScaleAnimation places
 * VozvratPinPos and shows or hides PinObj. onStart must cache the VSSUdarnik, VSSZatvornayaRama
 * and VSSPrujinaVozvrat references from game before the first onUpdate, because CheckState and
 * springScaleAnimation read their states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts {
	public class VSSPrujinaBoevaya : DetailController {
		public GameObject detachedBounds;
		public GameObject preattachedBounds;
		public GameObject attachedBounds;
		public Transform SpringLengthBounds;
		public Transform SpringPusherPoint;
		public Transform VozvratPinPos;
		public GameObject PinObj;

		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundRemove;
		public AudioClip soundPreattach;

		/// <summary>
		/// These three references are filled in onStart and read on every frame.
		/// </summary>
		VSSUdarnik objUdarnik;
		VSSZatvornayaRama objZatvornayaRama;
		VSSPrujinaVozvrat objPrujinaVozvrat;
		
		public enum State {detached, preattached, preattached_rotate, attached_unlock, attached}
		public State state = State.attached;

		public override void onStart(){			
			base.onStart ();

			// The cast throws InvalidCastException if game is not a VSSGameController.
			objUdarnik = ((VSSGameController)game).Udarnik;
			objZatvornayaRama = ((VSSGameController)game).ZatvornayaRama;
			objPrujinaVozvrat = ((VSSGameController)game).PrujinaVozvrat;
		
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

		void DetachBySpring(){			
			Detach ();
			// isKinematic is cleared first because a kinematic Rigidbody ignores forces. The push
			// along parent.right then throws the released spring clear.
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;			
			gameObject.GetComponent<Rigidbody> ().AddForceAtPosition (transform.parent.right * 100, gameObject.transform.position);
		}

		public void Detach(){
			state = State.detached;
			moveBoundsObj = detachedBounds;
			game.moveDetachingProgress (7);
		}
		
		public void PreAttach(){
			state = State.preattached;
			moveBoundsObj = preattachedBounds;
		}

		public void PreAttachRotate(){
			state = State.preattached_rotate;
			moveBoundsObj = preattachedBounds;			
			// The later checks compare the position with attachedBounds.transform.position, and
			// this snap is what makes them pass.
			gameObject.transform.position = attachedBounds.transform.position;
		}

		public void AttachUnlock(){
			state = State.attached_unlock;
			moveBoundsObj = attachedBounds;
		}
		
		public void Attach(){
			state = State.attached;
			moveBoundsObj = attachedBounds;
			gameObject.transform.localEulerAngles = toAngle;
			// Child 0 of attachedBounds is the seated point that CheckState compares against.
			gameObject.transform.position = attachedBounds.transform.GetChild (0).transform.position;
			game.moveAttachingProgress (7);
		}

		void CheckState(){

			if (state == State.attached) {
				if (getLocalMoveDirection().x < 0 && gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position ) {					
					AttachUnlock ();
					GetComponent<AudioSource> ().PlayOneShot (soundDisconnect);
					// The return ends this call, so the attached_unlock state is first checked on
					// the next frame.
					return;
				}
			}

			if (state == State.attached_unlock) {
				// Releasing the spring also counts here. After release, springMove pushes it back,
				// and it reattaches once it reaches child 0.
				if (getLocalMoveDirection().x > 0 || touchedDown == false) {
					if (gameObject.transform.position == attachedBounds.transform.GetChild (0).transform.position) {
						Attach ();
						GetComponent<AudioSource> ().PlayOneShot (soundConnect);
					}
				}

			   if (getLocalMoveDirection().z > 0 && attachedBounds.transform.position ==	gameObject.transform.position) {
					PreAttachRotate();
				}
			}

			else if (state == State.preattached_rotate) {
				if (getLocalMoveDirection().z < 0 || touchedDown == false ) {
					if (Mathf.Round (gameObject.transform.localEulerAngles.y) == toAngle.y) {
						AttachUnlock();
					}
				}

				// The spring returns to preattached only when it is dragged with both local x and
				// z positive while back at fromAngle.
				if (getLocalMoveDirection().x > 0) {
					if (getLocalMoveDirection().z > 0) {
						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
							PreAttach();
						}
					}
				}
			}
			
			else if (state == State.preattached) {				
				
				if (getLocalMoveDirection().x < 0) {
					if (getLocalMoveDirection().z < 0 && attachedBounds.transform.position ==	gameObject.transform.position) {
						PreAttachRotate();
					}
				}
				
				// At the preattached origin with fromAngle, a held spring only detaches and stays
				// in hand. A released spring is ejected by DetachBySpring.
				if (getLocalMoveDirection().x > 0 || touchedDown == false) {					
					if (preattachedBounds.transform.position == gameObject.transform.position) {
						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
							if (touchedDown) {
								Detach ();
							} else {
								DetachBySpring ();
							}
							
							GetComponent<AudioSource> ().PlayOneShot (soundRemove);
						}
					}
				}
				
			} else if (state == State.detached) {
				// This sets the assembly order: PrujinaVozvrat must be out and VSSUdarnik attached
				// or preattached before this spring can go in.
				if (getLocalMoveDirection().x < 0 && objPrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached) {
					if(objUdarnik.state == VSSUdarnik.State.attached || objUdarnik.state == VSSUdarnik.State.preattached){
				if (isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider> (), gameObject.transform.position)) {

						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
							PreAttach ();
							
							GetComponent<AudioSource> ().PlayOneShot (soundPreattach);
						}
					}
				}
				}
			}
		}

		public override void onTouchUp(){
			base.onTouchUp ();
			if (state != State.detached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			}
		}

		public override void onUpdate(){
			base.onUpdate ();
			if (touchedDown) {
				
				if (state == State.detached) {
					freeMove(fromAngle);

				} else if (state == State.preattached) {
					deltaMove (fromAngle);
				} else if (state == State.preattached_rotate) {
					Rotate ();

				} else {
					deltaMove(toAngle);
				}

			} else {
				if (state == State.attached_unlock) {					
					// Slides along parent.right at 10 units per second, which is about 0.17 per
					// frame at 60 fps. Rotation runs at 720 degrees per second, which is 12 per
					// frame at 60 fps.
					springMove(transform.parent.right * Time.deltaTime * 10, toAngle);
				} if (state == State.preattached) {					
					springMove(transform.parent.right * Time.deltaTime * 10 , fromAngle);
				} if (state == State.preattached_rotate) {
					SpringRotate(720 * Time.deltaTime, toAngle );
				}
			}

			CheckState ();
			springScaleAnimation ();
		}

		/// <summary>
		/// While the spring is fitted, VozvratPinPos follows SpringPusherPoint whenever that point
		/// has negative local x from SpringLengthBounds, and that object's keepInBounds is called.
		/// In every other case VozvratPinPos rests at SpringLengthBounds.
		/// </summary>
		void springScaleAnimation(){
			if (state != State.detached) {
				if (getLocalRelativePosition (SpringLengthBounds.position, SpringPusherPoint.position).x < 0) {
					VozvratPinPos.position = SpringPusherPoint.position;
					VozvratPinPos.gameObject.GetComponent<DetailController>().keepInBounds();
				} else {
					VozvratPinPos.position = SpringLengthBounds.position;
				}
			} else {
				VozvratPinPos.position = SpringLengthBounds.position;
			}

			// The PinObj renderer is only changed while the spring is attached, so in other states
			// it keeps its last setting.
			if (state == State.attached) {				
				if( objZatvornayaRama.state == VSSZatvornayaRama.State.attached_reload || objZatvornayaRama.state == VSSZatvornayaRama.State.predetached){
					PinObj.GetComponent<Renderer>().enabled = false;
				} else {
					PinObj.GetComponent<Renderer>().enabled = true;
				}
			}
		}

	}
}
