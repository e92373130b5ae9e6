/*
 * Moves a spring through the same five-state machine as VSSPrujinaBoevaya. It gets its neighbours
 * from inspector fields instead of from game. Each state also sets the radius of the second
 * CapsuleCollider: 0.04 while detached or preattached, and 0 once rotated or fitted. onUpdate
 * moves or springs the part back, CheckState picks transitions, and springScaleAnimation places
 * VozvratPinPos against ZatvornayaRamaSpringEndPos. Detach reports 6 to game and Attach reports 8.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts {
	public class VSSPrujinaVozvrat : DetailController {
		public GameObject detachedBounds;
		public GameObject preattachedBounds;
		public GameObject attachedBounds;
		/// <summary>
		/// KrishkaObj must be detached before the spring can rotate out of attached_unlock.
		/// </summary>
		public VSSKrishka KrishkaObj;
		/// <summary>
		/// ZatvornayaRamaObj must be attached or attached_blocked before this spring can go back
		/// in.
		/// </summary>
		public VSSZatvornayaRama ZatvornayaRamaObj;
		public Transform SpringLengthBounds;
		public Transform ZatvornayaRamaSpringEndPos;
		public Transform VozvratPinPos;

		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundRemove;
		public AudioClip soundPreattach;
		
		public enum State {detached, preattached, preattached_rotate, attached_unlock, attached}
		public State state = State.attached;

		public override void onStart(){
			base.onStart ();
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
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;			
			// A kinematic body ignores forces, so isKinematic is cleared before the push along
			// parent.right.
			gameObject.GetComponent<Rigidbody> ().AddForceAtPosition (transform.parent.right * 100, gameObject.transform.position);			
			gameObject.GetComponents<CapsuleCollider> () [1].radius = 0.04f;
		}

		public void Detach(){
			state = State.detached;
			moveBoundsObj = detachedBounds;
			// GetComponents<CapsuleCollider>()[1] needs at least two capsule colliders on this
			// object, or it throws IndexOutOfRangeException.
			gameObject.GetComponents<CapsuleCollider> () [1].radius = 0.04f;
			game.moveDetachingProgress (6);
		}
		
		public void PreAttach(){
			state = State.preattached;
			moveBoundsObj = preattachedBounds;
			gameObject.GetComponents<CapsuleCollider> () [1].radius = 0.04f;
		}
		
		public void PreAttachRotate(){
			state = State.preattached_rotate;
			moveBoundsObj = preattachedBounds;			
			// The snap to attachedBounds' position lets the equality checks against that position
			// in CheckState succeed.
			gameObject.transform.position = attachedBounds.transform.position;
			gameObject.GetComponents<CapsuleCollider> () [1].radius = 0f;
		}
		
		public void AttachUnlock(){
			state = State.attached_unlock;
			moveBoundsObj = attachedBounds;
			gameObject.GetComponents<CapsuleCollider> () [1].radius = 0f;
		}
		
		public void Attach(){
			state = State.attached;
			moveBoundsObj = attachedBounds;
			gameObject.transform.localEulerAngles = toAngle;
			gameObject.transform.position = attachedBounds.transform.GetChild (0).transform.position;
			gameObject.GetComponents<CapsuleCollider> () [1].radius = 0f;
			game.moveAttachingProgress (8);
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
				// Either dragging with positive x or releasing the spring lets it reattach once it
				// reaches child 0 of attachedBounds.
				if (getLocalMoveDirection().x > 0 || touchedDown == false) {
					if (gameObject.transform.position == attachedBounds.transform.GetChild (0).transform.position) {
						Attach ();
						GetComponent<AudioSource> ().PlayOneShot (soundConnect);
						
					}
				}
				
				// Rotating out needs a positive z drag, KrishkaObj detached, and the spring
				// sitting exactly on attachedBounds.
				if (getLocalMoveDirection().z > 0 && KrishkaObj.state == VSSKrishka.State.detached && attachedBounds.transform.position ==	gameObject.transform.position) {
					PreAttachRotate();
				}
			}
			
			else if (state == State.preattached_rotate) {
				// The spring unlocks back into attached_unlock only once its rounded y equals
				// toAngle.y.
				if (getLocalMoveDirection().z < 0 || touchedDown == false) {
					if (Mathf.Round (gameObject.transform.localEulerAngles.y) == toAngle.y) {
						AttachUnlock();
					}
				}
				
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
				
				// At the preattached origin with fromAngle, a held spring detaches into the hand.
				// A released one is ejected by DetachBySpring.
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
				if (getLocalMoveDirection().x < 0 ) {
					if(ZatvornayaRamaObj.state == VSSZatvornayaRama.State.attached || ZatvornayaRamaObj.state == VSSZatvornayaRama.State.attached_blocked){
						if (isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider> (), gameObject.transform.position)) {
							
							if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
								PreAttach ();
								// A blocked ZatvornayaRama is switched to attached when the spring
								// goes in.
								if (ZatvornayaRamaObj.state == VSSZatvornayaRama.State.attached_blocked) {
									ZatvornayaRamaObj.Attach();
								}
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
					// After release, the spring slides at 10 units per second along parent.right,
					// or rotates at 720 degrees per second.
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
		/// VozvratPinPos follows ZatvornayaRamaSpringEndPos when that point has negative local x
		/// from SpringLengthBounds. Otherwise it stays at SpringLengthBounds.
		/// </summary>
		void springScaleAnimation(){
			if (state != State.detached) {
				if (getLocalRelativePosition (SpringLengthBounds.position, ZatvornayaRamaSpringEndPos.position).x < 0) {
					VozvratPinPos.position = ZatvornayaRamaSpringEndPos.position;
					VozvratPinPos.gameObject.GetComponent<DetailController>().keepInBounds();
				} else {
					VozvratPinPos.position = SpringLengthBounds.position;
				}
			} else {
				VozvratPinPos.position = SpringLengthBounds.position;
			}
			
		}
	}
}
