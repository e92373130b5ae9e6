/*
 * Controls a detail with five states: attached and preattached on APS_rama, detached, and
 * priklad_rotate and priklad_attach while carried by objPriklad. Each onUpdate moves the detail by
 * the rule of its state while it is touched, or springs it back when released. CheckState then
 * changes state from the drag direction, position and rounded angle, mostly with a sound. Each
 * change sets the parent, swaps moveBoundsObj and adjusts the collider or rigidbody. Attach and
 * PrikladAttach report attaching step 6, and Detach reports detaching step 3.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class APB_glushak : DetailController {

		public enum State
		{
			attached,			
			preattached,
			detached,
			priklad_rotate,
			priklad_attach
		}
		
		public State state;
		
		private APS_zatvor objZatvor;
		private APB_trubka objTrubka;
		private APS_vozvrat objVozvrat;
		
		public APBFlameEmmiter objFlameEmmiter;
		
		public GameObject attachedBounds;
		public GameObject preAttachedBounds;
		public GameObject detachedBounds;
		public GameObject prikladBounds;
		public GameObject ZatvorStoporPoint;
		public Vector3 prikladDetachAngle;
		
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundAttach;
		public AudioClip soundDetach;

		public DetailController objZashelka;
		
		public override void onStart()
		{
			base.onStart();
			// These casts require the APBGameController; the zatvor, trubka and vozvrat it
			// supplies decide when preattaching is allowed.
			objZatvor = ((APBGameController)game).objZatvor;
			objTrubka = ((APBGameController)game).objTrubka;
			objVozvrat = ((APBGameController)game).objVozvrat;
		}
		
		public override void onAllDetach()
		{
			base.onAllDetach();
			Detach();
			// A detached glushak is left to physics after a full detach; onAllAttach makes it
			// kinematic again.
			GetComponent<Rigidbody>().isKinematic = false;
		}
		
		public override void onAllAttach()
		{
			base.onAllAttach();
			Attach();
			
			// The rotation is set after Attach so the detail ends at fromAngle, the angle the
			// attached spring holds.
			transform.localEulerAngles = fromAngle;
			GetComponent<Rigidbody>().isKinematic = true;
		}
		
		public void Attach()
		{
			state = State.attached;
			moveBoundsObj = attachedBounds;
			transform.position = attachedBounds.transform.position;
			gameObject.transform.parent = ((APBGameController)game).APS_rama.transform;
			// Because the state is already attached here, onTouchUp makes the rigidbody kinematic.
			onTouchUp();			
			((APSGameController)game).moveAttachingProgress(6);
		}
		
		public void Preattach()
		{
			state = State.preattached;
			moveBoundsObj = preAttachedBounds;
			gameObject.transform.parent = ((APBGameController)game).APS_rama.transform;
		}
		
		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = detachedBounds;
			// The mesh collider is re-enabled because PrikladRotate and PrikladAttach turn it off.
			GetComponent<MeshCollider>().enabled = true;
			gameObject.transform.parent = ((APBGameController)game).APS_rama.transform;
			((APSGameController)game).moveDetachingProgress(3);
		}
		
		public void DetachByZatvor()
		{
			Detach();
			// Unlike Detach, this also frees the rigidbody, so the detail drops.
			GetComponent<Rigidbody>().isKinematic = false;
		}
		
		public void PrikladRotate()
		{
			moveBoundsObj = prikladBounds;
			transform.position = prikladBounds.transform.position;
			GetComponent<MeshCollider>().enabled = false;
			gameObject.transform.parent = ((APBGameController)game).objPriklad.transform;
			// The detach angle applies only when coming from detached; from priklad_attach the
			// current rotation is kept. The state is assigned after this check for that reason.
			if (state == State.detached) transform.localEulerAngles = prikladDetachAngle;
			state = State.priklad_rotate;
		}
		
		public void PrikladAttach()
		{
			state = State.priklad_attach;
			moveBoundsObj = prikladBounds;
			gameObject.transform.parent = ((APBGameController)game).objPriklad.transform;
			GetComponent<MeshCollider>().enabled = false;
			((APSGameController)game).moveAttachingProgress(6);
		}
		
		public override void onTouchUp()
		{
			base.onTouchUp();
			
			// Only a detached glushak keeps physics after release; every other state pins it.
			if (state != State.detached)
				GetComponent<Rigidbody>().isKinematic = true;
		}
		
		private void CheckState()
		{
			// objZashelka springs toward its bounds each update until it reaches them. Touching
			// the attached glushak snaps objZashelka to the first child of those bounds instead.
			if (objZashelka.transform.position != objZashelka.moveBoundsObj.transform.position)
					objZashelka.springMove(objZashelka.transform.parent.right * Time.deltaTime * 0.1f, objZashelka.toAngle);


			if (state == State.attached)
			{				
				 if (touchedDown) objZashelka.transform.position = objZashelka.moveBoundsObj.transform.GetChild(0).transform.position;

				 if (touchedDown && transform.position != attachedBounds.transform.position)
				 {
						// A drag in positive x away from the attached position switches to
						// preattached and snaps the detail to preAttachedBounds.
						if (getLocalMoveDirection().x > 0.0f)
						{
								Preattach();
								transform.position = preAttachedBounds.transform.position;
								GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
						}
				 }
			}

			if (state == State.preattached)
			{
				// Preattached has two ends. At preAttachedBounds, a drag in negative x attaches
				// the detail; at its first child, a drag in positive x detaches it. Both need the
				// rounded z angle to equal toAngle.z; for example, 89.6 rounds to 90.
				if (transform.position == preAttachedBounds.transform.position)
				{
					if (getLocalMoveDirection().x < 0.0f)
					{
						if (Mathf.Round(transform.localEulerAngles.z) == toAngle.z)
						{
							Attach();
							objZashelka.transform.position = objZashelka.moveBoundsObj.transform.GetChild(0).transform.position;
							GetComponent<AudioSource>().PlayOneShot(soundAttach);
						}
					}
				}

				if (transform.position == preAttachedBounds.transform.GetChild(0).transform.position)
				{
					if (getLocalMoveDirection().x > 0.0f)
					{
						if (Mathf.Round(transform.localEulerAngles.z) == toAngle.z)
						{
							// Without a touch, detaching goes through DetachByZatvor, which also
							// frees the rigidbody.
							if (touchedDown) Detach();
							else DetachByZatvor();
							GetComponent<AudioSource>().PlayOneShot(soundDetach);
						}
					}
				}
			}

			if (state == State.detached)
			{
				// Preattaching needs all of these: a drag in negative x, a zatvor that is neither
				// detached nor predetached, an attached trubka, and the position hitting the
				// collider of the first child of preAttachedBounds as seen from the camera.
				if (getLocalMoveDirection().x < 0f && objZatvor.state != APS_zatvor.State.detached && 
					objZatvor.state != APS_zatvor.State.predetached && 
					    objTrubka.state == APB_trubka.State.attached && 
					    		this.isPointCollidesFromCamera(
					   						preAttachedBounds.transform.GetChild(0).GetComponent<Collider>(), transform.position))
				{
					Preattach();					
					GetComponent<AudioSource>().PlayOneShot(soundConnect);
				}

				if (getLocalMoveDirection().x < 0.0f)
				{
					// A drag in negative x and positive z over the prikladBounds collider moves
					// the detail onto the priklad.
					if (getLocalMoveDirection().z > 0.0f && 
					    	isPointCollidesFromCamera(prikladBounds.GetComponent<Collider>(), transform.position))
					{
						PrikladRotate();
						GetComponent<AudioSource>().PlayOneShot(soundConnect);
					}
				}
			}

			if (state == State.priklad_rotate)
			{
				if (getLocalMoveDirection().z < 0.0f)
				{
					if (getLocalMoveDirection().x > 0.0f)
					{
						// Leaving the priklad needs negative z, positive x and the rounded y angle
						// back at prikladDetachAngle.y. Reaching fromAngle.y with positive z
						// attaches the detail there instead.
						if (Mathf.Round(transform.localEulerAngles.y) == prikladDetachAngle.y)
						{
							Detach();
							GetComponent<AudioSource>().PlayOneShot(soundDetach);
						}
					}
				}
				if (getLocalMoveDirection().z > 0.0f && Mathf.Round(transform.localEulerAngles.y) == fromAngle.y)
				{
					PrikladAttach();	
					GetComponent<AudioSource>().PlayOneShot(soundAttach);
				}
			}
			if (state == State.priklad_attach)
			{
				if (getLocalMoveDirection().z < 0.0f && transform.position == prikladBounds.transform.position)
				{
					PrikladRotate();					
				}
			}
		}

		public override void onUpdate()
		{
			base.onUpdate();
			if (touchedDown)
			{
				if (state == State.detached) freeMove(toAngle);
				if (state == State.preattached) deltaMove(toAngle);
				if (state == State.attached || state == State.priklad_attach) deltaMove(fromAngle);
				if (state == State.priklad_rotate) Rotate(prikladDetachAngle, fromAngle);

			}
			else
			{
				if (state == State.preattached) SpringRotate(720.0f*Time.deltaTime, toAngle);
				if (state == State.attached) SpringRotate(720.0f*Time.deltaTime, fromAngle);
				if (state == State.priklad_attach && transform.position != prikladBounds.transform.GetChild(0).transform.position)
					springMove(transform.parent.right * Time.deltaTime, fromAngle);
				// While preattached, the detail is pushed along the right axis of its parent once
				// the zatvor sits at ZatvorStoporPoint and the vozvrat is attached.
				if (state == State.preattached && objZatvor.transform.position == ZatvorStoporPoint.transform.position && objVozvrat.state == APS_vozvrat.State.attached)
						springMove(transform.parent.right * Time.deltaTime, toAngle);

			}
			CheckState();
		}
	}
}
