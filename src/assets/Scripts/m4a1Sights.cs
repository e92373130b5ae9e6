/*
 * Two instances share this script, CelicObj and OpticsObj, taken from the game controller, and
 * `this ==` decides which role an instance plays. Each has only attached and detached states.
 * While attached, it is held inside predetachedBounds and dragged with deltaMove. While detached,
 * it moves freely inside detachedBounds. Dragging one back on succeeds only while the other is
 * detached. Both reset handlers leave CelicObj attached at toAngle and kinematic, and leave the
 * other free under physics.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Sights : DetailController {
		
		public enum State
		{
			detached,
			attached
		}

		public State state = State.attached;

		public GameObject detachedBounds;
		public GameObject predetachedBounds;
		
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		
		private m4a1Sights CelicObj;
		private m4a1Sights OpticsObj;
		
		public override void onStart()
		{
			base.onStart();
			
			CelicObj = ((m4a1GameController) game).CelicObj;
			OpticsObj = ((m4a1GameController) game).OpticsObj;
		}

		public override void onAllDetach()
		{
			// The base handler runs first here but last in onAllAttach, and the branches below are
			// otherwise the same.
			base.onAllDetach();

			if ( this == CelicObj )
			{
				Attach();
				transform.localEulerAngles = toAngle;
				gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			}
			else
			{
				Detach ();

				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false;
			}
		}

		public override void onAllAttach()
		{
			if ( this == CelicObj )
			{
				Attach();
				transform.localEulerAngles = toAngle;
				gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			}
			else
			{
				Detach ();

				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false;
			}

			base.onAllAttach();
		}

		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = detachedBounds;
		}
		
		public void Attach()
		{
			state = State.attached;
			// The attached state uses predetachedBounds, and this same anchor is where detaching
			// is tested.
			moveBoundsObj = predetachedBounds;
		}

		private void CheckState()
		{
			if ( state == State.detached )
			{
				if ( getLocalMoveDirection().x < 0.0 )
				{
					if ( getLocalMoveDirection().z < 0.0 )
					{
						if ( isPointCollidesFromCamera( predetachedBounds.GetComponent<Collider>(), gameObject.transform.position ) )
						{
							// An instance attaches only while the other one is detached.
							if ( ( this == CelicObj && OpticsObj.state == State.detached ) || ( this == OpticsObj && CelicObj.state == State.detached ) )
							{
								Attach();
								GetComponent<AudioSource>().PlayOneShot(soundConnect);
							}
						}
					}
				}
			}
			
			if ( state == State.attached )
			{
				if ( getLocalMoveDirection().x > 0.0 )
				{
					if ( getLocalMoveDirection().z > 0.0 )
					{
						// Detaching needs motion toward both +x and +z with the part at the
						// predetachedBounds anchor.
						if ( transform.position == predetachedBounds.transform.position )
						{
							Detach();
							GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
						}
					}
				}
			}
		}

		public override void onTouchUp ()
		{
			base.onTouchUp ();

			if (state == State.attached)
			{
				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			}
		}

		public override void onUpdate ()
		{
			base.onUpdate ();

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
					deltaMove(toAngle);
				}
			}

			CheckState();
			
		}
	}
}
