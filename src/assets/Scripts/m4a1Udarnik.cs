/*
 * Moves a draggable part between detached, preattached and attached states, keeping a hairpin part
 * in step and reporting assembly progress to the game controller. Each frame onUpdate moves the
 * part while it is touched, deltaMove when not detached and freeMove when detached, then
 * CheckState picks a transition from the part's position and drag direction. The attached point is
 * the first child of attachedBounds, while attachedBounds' own position is the exit point.
 * onTouchUp snaps a preattached part to the nearer of the two points and sets the rigidbody's
 * kinematic flag. onStart must run first, because the transitions use the references it caches.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Udarnik : DetailController {
		
		public enum State
		{
			detached,
			preattached,
			attached
		}
		
		public State state = State.attached;
		
		public GameObject detachedBounds;
		public GameObject attachedBounds;
		
		public Transform DetachedParent;
		public Transform AttachedParent;
		
		public AudioClip soundAttach;
		public AudioClip soundConnect;
		public AudioClip soundDetach;
		
		private m4a1ZatvornayaRama objZatvornayaRama;
		private m4a1UdarnikHairpin HairPinObj;
		
		/// <summary>
		/// Caches the bolt frame and hairpin from the game controller. Detach, Preattach, Attach
		/// and CheckState all dereference these references.
		/// </summary>
		public override void onStart()
		{
			base.onStart();
			
			objZatvornayaRama = ((m4a1GameController) game).ZatvornayaRamaObj;
			HairPinObj = ((m4a1GameController) game).UdarnikHairpinObj;
		}

		/// <summary>
		/// Unlike Detach, this plays no sound and reports no progress. It also turns physics on so
		/// the part can fall.
		/// </summary>
		public override void onAllDetach()
		{
			state = State.detached;
			moveBoundsObj = detachedBounds;
			
			gameObject.transform.parent = DetachedParent; // родитель detachedPoints
            ((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = true; // коллайдер вкл
			
			HairPinObj.Detach ();
			
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false; // гравитация вкл
			
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			state = State.attached; // состояние в аттачед
			moveBoundsObj = attachedBounds;
			
			gameObject.transform.parent = AttachedParent; // родитель  attachedPoints 
			gameObject.transform.localEulerAngles = toAngle;
			// The attached position is the first child of attachedBounds, not attachedBounds
			// itself. CheckState treats attachedBounds' own position as the detach end.
			gameObject.transform.position = attachedBounds.transform.GetChild (0).transform.position;
			((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = false; // коллайдер выкл
			
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true; // гравитация выкл
			
			base.onAllAttach();
		}

		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = detachedBounds;
			
			gameObject.transform.parent = DetachedParent; // родитель detachedPoints
			((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = true; // коллайдер включен
			
			HairPinObj.Detach ();
			
			GetComponent<AudioSource>().PlayOneShot (soundDetach);
			game.moveDetachingProgress (6);
		}
		public void Preattach()
		{
			state = State.preattached;
			// Uses the same bounds as Attach, so dragging stays on the attached track between the
			// two points.
			moveBoundsObj = attachedBounds;
			
			gameObject.transform.parent = AttachedParent; // родитель attachedPoints 
			((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = false; // коллайдер выкл
			
			HairPinObj.PreAttach ();
			
			GetComponent<AudioSource>().PlayOneShot (soundConnect);
		}
		public void Attach()
		{
			state = State.attached;
			moveBoundsObj = attachedBounds;
			
			gameObject.transform.parent = AttachedParent; // родитель attachedPoints 
			gameObject.transform.localEulerAngles = toAngle; // угол поворота
			// Snapping exactly onto the child point lets the equality checks in CheckState
			// recognise the attached position.
			gameObject.transform.position = attachedBounds.transform.GetChild (0).transform.position; // пинкер положения в точку аттача
			((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = false; // коллайдер выкл
			
			HairPinObj.Attach ();
			
			GetComponent<AudioSource>().PlayOneShot (soundAttach);
			game.moveAttachingProgress (2);
		}

		// метод приведения состояний
		private void CheckState()
		{
			if ( state == State.attached )
			{
				// Any touch that leaves the part off the child point drops it back to preattached.
				if ( touchedDown && gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position )
				{
					Preattach();
				}
			}
			
			if ( state == State.preattached )
			{
				// This test comes before the detach test, so a preattached part on the child point
				// is attached in this same call.
				if ( gameObject.transform.position == attachedBounds.transform.GetChild(0).transform.position )
				{
					Attach ();
				}
				
				if ( gameObject.transform.position == attachedBounds.transform.position )
				{
					// Detaches only at the exit point and only while the drag moves toward
					// positive local x.
					if ( getLocalMoveDirection().x > 0.0 )
					{
						Detach();
					}
				}
			}
			
			if ( state == State.detached )
			{
				// Reattaching needs the bolt frame to be detached. The drag must also be over
				// attachedBounds' collider and move toward negative x in AttachedParent space.
				if ( touchedDown && objZatvornayaRama.state == m4a1ZatvornayaRama.State.detached ) // если трогаем и затвор открыт
				{
					if ( isPointCollidesFromCamera ( attachedBounds.GetComponent<Collider>(), gameObject.transform.position ) )
					{
						if ( getLocalMoveDirection( AttachedParent ).x < 0.0 )
						{
							Preattach(); // preattach
						}
					}
				}
			}
			
		}
		
		public override void onTouchUp ()
		{
			base.onTouchUp ();
			
			if ( state == State.preattached )
			{
				// определения близости к позиции
				float distanceToAttached = (gameObject.transform.position - attachedBounds.transform.GetChild(0).transform.position).magnitude; 
				float distanceToDetached = (gameObject.transform.position - attachedBounds.transform.position).magnitude;
				
				// Snaps to the nearer end. For example, 0.2 from the child point and 0.5 from the
				// exit point attaches. A tie also attaches.
				if ( distanceToAttached > distanceToDetached )
				{
					Detach();
				}
				else
				{
					Attach();
				}
				
			}
			
			// Runs after the snap above, so a part that was just detached gets non-kinematic
			// physics.
			if ( state != State.detached )
			{
				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			}
			else
			{
				((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false;
			}
		}
		
		public override void onUpdate ()
		{
			base.onUpdate ();
			
			// When the part is not touched it is not moved here, but CheckState still runs.
			if ( touchedDown )
			{
				if ( state != State.detached )
				{
					deltaMove(toAngle);
				}
				else
				{
					// вестинг свободного перемещения объекта по экрану.
					freeMove(fromAngle);
				}
			}
			
			CheckState();
			
		}
	}
}
