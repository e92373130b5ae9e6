/*
 * Handguard part with three states: detached, attached_move and attached. Each update first
 * handles dragging, then CheckState changes state when the drag direction, the position at either
 * end of predetachedBounds and a rounded Euler angle all match. Each change plays its own sound.
 * Detach and Attach report progress to the game, so onAllDetach and onAllAttach report it as well.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class VSSCevio : DetailController {
		//состояния
		public enum State {detached=0, attached_move=1, attached=2}
		public State state = State.attached;
		
		public GameObject detachedBounds;//позиция при снятой цевье
		public GameObject predetachedBounds;//позиция в затворной раме при снятой цевье
		
		private VSSGlushak GlushakObj;//объект глушителя
		
		//звуки
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundAttach;
		public AudioClip soundDetach;
		
		public override void onStart() {
			base.onStart ();
			
			GlushakObj = ((VSSGameController)game).Glushak;
		}
		
		//срабатывает после отсоединения цевья
		public override void onAllDetach() {
			Detach ();
			
			// The Rigidbody is made non-kinematic only here; onTouchUp and onAllAttach make it
			// kinematic again.
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			base.onAllDetach ();
		}
		//срабатывает после присоединения цевья
		public override void onAllAttach() {
			Attach ();
			
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			base.onAllAttach ();
		}
		
		//отсоединение
		public void Detach() {
			state = State.detached;
			moveBoundsObj = detachedBounds;
			
			// Reports disassembly step 11 every time this runs, including from onAllDetach.
			game.moveDetachingProgress (11);
		}
		//отсоединение от затворной рамы
		public void AttachMove() {
			state = State.attached_move;
			moveBoundsObj = predetachedBounds;
		}
		//присоединение к затворной раме
		public void Attach() {
			state = State.attached;
			moveBoundsObj = predetachedBounds;

			gameObject.transform.localEulerAngles = fromAngle;
			// Attach snaps the rotation to fromAngle and the position onto predetachedBounds'
			// first child, then ends any drag.
			gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;

			onTouchUp ();
			
			game.moveAttachingProgress (3);
		}
		
		//проверка перехода состояний
		protected virtual void CheckState() {
			//стадии пристегивания/поворота/расстегивания цевья
			if (state == State.detached) {
				//пристегивание
				if (getLocalMoveDirection().x>0f
				    && GlushakObj.state == VSSGlushak.State.detached		    
				    && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position)) {
					if (Mathf.Round(gameObject.transform.localEulerAngles.y)==toAngle.y) {
						AttachMove ();
						
						GetComponent<AudioSource>().PlayOneShot(soundConnect);
					}
				}
			}
			if (state == State.attached_move) {
				//отстегивание
				if (getLocalMoveDirection().x<0f
				    && predetachedBounds.transform.position == gameObject.transform.position) {
					if(Mathf.Round(gameObject.transform.localEulerAngles.y)==fromAngle.y) {
						Detach ();
						
						GetComponent<AudioSource>().PlayOneShot(soundDetach);
					}
				}
				//стегивание
				if (getLocalMoveDirection().x>0f
				    && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position) {
					if(Mathf.Round(gameObject.transform.localEulerAngles.y)==fromAngle.y) {
						Attach ();
						
						GetComponent<AudioSource>().PlayOneShot(soundAttach);
					}
				}
			}
			if (state == State.attached) {
				//расстегивание
				if(Mathf.Round(gameObject.transform.localEulerAngles.x)==fromAngle.x) {
					if(getLocalMoveDirection().x<0f
					   && predetachedBounds.transform.GetChild(0).transform.position != gameObject.transform.position) {
						AttachMove ();
						
						GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
					}
				}
			}
		}
		
		public override void onTouchUp() {
			base.onTouchUp ();
			
			//врезы обеспечивают соответсвующие состояния
			if (state != State.detached) {
				// Kinematic whenever not detached, so the part stays where the drag left it.
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
		}
		
		public override void onUpdate() {
			base.onUpdate();
			
			if (touchedDown) {
				// Detached, it moves freely at toAngle; otherwise drags use fromAngle within its
				// current bounds.
				if(state==State.detached) {
					freeMove (toAngle);
				}
				else {
					deltaMove(fromAngle);
				}
			}
			
			CheckState();
		}
	}
}
