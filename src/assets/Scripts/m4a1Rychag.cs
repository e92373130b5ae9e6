/*
 * A draggable part that steps through four states, attached, attachedWithoutDampfer, predetached
 * and detached, and each state picks the bounds object used as moveBoundsObj. While touched,
 * onUpdate drags it with freeMove when detached and with deltaMove otherwise. CheckState then runs
 * every frame and decides transitions from the move direction, exact arrival at bound anchors, and
 * the states of LowerObj and ZatvornayaRamaObj. It and ZatvornayaRamaObj drive each other:
 * CheckState calls its MoveByRychag, and MoveByZatvornayaRama copies its motion back. onStart must
 * run first, since both references come from the game controller.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Rychag : DetailController
	{
		public enum State
		{
			detached,
			predetached,
			attachedWithoutDampfer,
			attached
		}
		
		public State state = State.attached;
		
		public GameObject detachedBounds;
		public GameObject predetachedBounds;
		public GameObject attachedWithoutDampferBounds;
		public GameObject attachedBounds;
		public Transform ZatvornayaRamaPoint;
		public AudioClip soundDetach;
		public AudioClip soundPreattach;
		
		private m4a1Lower LowerObj;
		private m4a1ZatvornayaRama ZatvornayaRamaObj;
		
		public override void onStart()
		{
			base.onStart();
			// The cast throws InvalidCastException if game is not an m4a1GameController.
			LowerObj = ((m4a1GameController) game).LowerObj;
			ZatvornayaRamaObj = ((m4a1GameController) game).ZatvornayaRamaObj;
		}

		public override void onAllDetach()
		{
			// Detach plays its sound only when coming from predetached, so this reset is silent in
			// other states.
			Detach ();
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false;
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			Attach ();
			// The part is snapped to the first child of attachedBounds, not to attachedBounds
			// itself.
			transform.position = attachedBounds.transform.GetChild (0).transform.position;
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			base.onAllAttach();
		}

		public void Detach()
		{
			// The sound marks only the predetached to detached step.
			if (state == State.predetached)
			{
				GetComponent<AudioSource>().PlayOneShot(soundDetach);
			}
			
			state = State.detached;
			moveBoundsObj = detachedBounds;
		}

		public void Predetach()
		{
			if (state == State.detached)
			{
				GetComponent<AudioSource>().PlayOneShot(soundPreattach);
			}
			
			state = State.predetached;
			moveBoundsObj = predetachedBounds;
			
			// Predetach turns the part to toAngle, and both attach methods turn it back to
			// fromAngle.
			transform.localEulerAngles = toAngle;
		}

		public void AttachWithoutDampfer()
		{
			state = State.attachedWithoutDampfer;
			moveBoundsObj = attachedWithoutDampferBounds;
			
			transform.localEulerAngles = fromAngle;
		}

		public void Attach()
		{
			state = State.attached;
			moveBoundsObj = attachedBounds;
			
			transform.localEulerAngles = fromAngle;
		}

		public void MoveByZatvornayaRama()
		{
			// The part follows only while the user is not holding it and neither part is detached.
			if ( ! touchedDown && state != State.detached && ZatvornayaRamaObj.state != m4a1ZatvornayaRama.State.detached )
			{
				// Motion is copied only when RychagPoint lies on the negative local x side and
				// ZatvornayaRamaObj is moving toward negative x.
				if ( getLocalRelativePosition( ZatvornayaRamaObj.RychagPoint.transform.position, transform.position ).x < 0.0 ) 
				{
					if ( ZatvornayaRamaObj.getLocalMoveDirection().x < 0.0 )
					{
						copyMove(ZatvornayaRamaObj);
					}
				}
			}
		}

		private void CheckState()
		{
			// MoveByRychag runs before any state test, so ZatvornayaRamaObj reacts to this frame's
			// motion first.
			ZatvornayaRamaObj.MoveByRychag();

			if ( state == State.attached )
			{
				// Transitions need the part at the anchor position itself, because Unity's Vector3
				// == tolerates only tiny differences.
				if ( getLocalMoveDirection().x > 0.0 && transform.position == attachedBounds.transform.position )
				{
					// With LowerObj attached and ZatvornayaRamaObj not detached, moving toward +x
					// here changes nothing.
					if ( LowerObj.state != m4a1Lower.State.attached || ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached )
					{
						AttachWithoutDampfer();
					}
				}
			}

			// The state blocks are separate ifs, not else-ifs, so a state set above is tested
			// again below in the same frame.
			if ( state == State.attachedWithoutDampfer )
			{
				if ( getLocalMoveDirection().x < 0.0 && transform.position == attachedBounds.transform.position )
				{
					Attach ();
				}

				if ( getLocalMoveDirection().x > 0.0 )
				{
					if ( getLocalMoveDirection().z < 0.0 && transform.position == attachedWithoutDampferBounds.transform.position )
					{
						if ( ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached || ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.predetached)
						{
							Predetach();
						}
					}
				}
			}
			
			if ( state == State.predetached )
			{
				if ( getLocalMoveDirection().x < 0.0 && transform.position == attachedWithoutDampferBounds.transform.position )
				{
					AttachWithoutDampfer();
				}
				
				if ( getLocalMoveDirection().x > 0.0 )
				{
					if ( transform.position == predetachedBounds.transform.position )
					{
						// Detaching also detaches a predetached ZatvornayaRamaObj and adds 5 to
						// the detaching progress.
						if ( LowerObj.state != m4a1Lower.State.attached )
						{
							Detach();

							if ( ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.predetached ) 
                            {
                                ZatvornayaRamaObj.DetachByRychag();
                            }

							game.moveDetachingProgress ( 5 );
						}
					}
				}
			}

			if ( state == State.detached )
			{
				if ( getLocalMoveDirection().x < 0.0 && LowerObj.state != m4a1Lower.State.attached && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached )
				{
					// Re-entry needs the part's position, seen from the camera, to fall inside the
					// predetachedBounds collider.
					if ( isPointCollidesFromCamera ( predetachedBounds.GetComponent<Collider>(), gameObject.transform.position ) )
					{
						Predetach();
					}
				}
			}
		}

		public override void onTouchDown (Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			// Touches are ignored while ZatvornayaRamaObj is held, so only one of the two is
			// dragged at a time.
			if ( ! ZatvornayaRamaObj.touchedDown )
			{
				base.onTouchDown(touch_position, pivot_point, touchIndex);
			}
		}

		public override void onTouchUp ()
		{
			base.onTouchUp ();

            // A detached part stays non-kinematic after release and is left to physics.
            if (state != State.detached)
			{
				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			}
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
			
			/// код движения

			// Если трогаем обьект
			if ( touchedDown )
			{
				if ( state == State.detached )
				{
					// вестинг свободного перемещения объекта по экрану.
					freeMove(fromAngle);
				}
				else
				{
					// вестинг потяни-тяни
					deltaMove(fromAngle);
				}
			}

			CheckState();
			
		}
	}
}
