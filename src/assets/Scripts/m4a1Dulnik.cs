/*
 * Lets the user slide a part on and off along its local x axis through three states: detached,
 * attached_move and attached. Each state switches which bounds object limits the movement. Every
 * frame, onUpdate moves or rotates the part while it is held, and CheckState then applies any
 * transition and plays that transition's sound. The controller's ArrestorObj and SilencerObj share
 * this class, and each can only start attaching while the other is detached.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Dulnik : DetailController 
	{
		public enum State
		{
			detached,
			attached_move,
			attached
		}
		
		public State state = State.attached;

		public GameObject detachedBounds;
		
		public GameObject predetachedBounds;
		
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundAttach;
		public AudioClip soundDetach;
		
		private m4a1Dulnik ArrestorObj;
		private m4a1Dulnik SilencerObj;
		
		public override void onStart()
		{
			base.onStart ();
			ArrestorObj = (this.game as m4a1GameController).ArrestorObj;
			SilencerObj = (this.game as m4a1GameController).SilencerObj;
		}
		
		public override void onAllDetach()
		{
			base.onAllDetach ();
			// Both onAllDetach and onAllAttach end the same way: the arrestor is snapped back on
			// at fromAngle and made kinematic, while the other instance is detached and left to
			// physics.
			if (this == ArrestorObj) 
			{
				this.Attach();
				gameObject.transform.localEulerAngles = this.fromAngle;
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
			else
			{
				this.Detach();
				gameObject.GetComponent<Rigidbody>().isKinematic = false;
			}
		}
		
		public override void onAllAttach()
		{
			if (this == ArrestorObj) 
			{
				this.Attach();
				gameObject.transform.localEulerAngles = this.fromAngle;
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
			else
			{
				this.Detach();
				
				gameObject.GetComponent<Rigidbody>().isKinematic = false;
			}
			base.onAllAttach ();
		}
		
		public void Detach()
		{
			this.state = State.detached;
			this.moveBoundsObj = detachedBounds;
		}
		
		public void AttachMove()
		{
			this.state = State.attached_move;
			this.moveBoundsObj = predetachedBounds;
		}
		
		public void Attach()
		{
			this.state = State.attached;
			this.moveBoundsObj = predetachedBounds;
			// This puts the part on the first child of predetachedBounds, which is the point
			// CheckState compares against. It then runs onTouchUp, which makes the body kinematic
			// because the state is now attached.
			gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
			this.onTouchUp ();
		}
		
		private void CheckState()
		{
			if (state == State.detached) 
			{
				// Attaching starts only when all of these hold: the part is moving in +x;
				// isPointCollidesFromCamera reports it inside predetachedBounds; its rounded x
				// angle equals toAngle.x (89.6 rounds to 90 and matches 90); and the other
				// instance is detached.
				if (getLocalMoveDirection().x > 0 && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
				{
					if (Mathf.Round(gameObject.transform.localEulerAngles.x) == this.toAngle.x)
					{
						if ((this == ArrestorObj && SilencerObj.state == State.detached)||(this == SilencerObj && ArrestorObj.state == State.detached)){
							this.AttachMove();
							GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
						}
					}
				}
			}
			
			if (state == State.attached_move) 
			{
				// From attached_move, pulling in -x to the bounds' own position detaches the part,
				// and pushing in +x to child 0 attaches it. Positions are compared with Unity's
				// Vector3 equality, which tolerates only tiny differences.
				if (getLocalMoveDirection().x < 0 && predetachedBounds.transform.position == gameObject.transform.position)
				{
					if (Mathf.Round(gameObject.transform.localEulerAngles.x) == this.toAngle.x)
					{
						this.Detach();
						GetComponent<AudioSource>().PlayOneShot(this.soundDetach);
					}
				}
				
				if (getLocalMoveDirection().x > 0 && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
				{
					if (Mathf.Round(gameObject.transform.localEulerAngles.x) == this.toAngle.x)
					{
						this.Attach();
						GetComponent<AudioSource>().PlayOneShot(this.soundAttach);
					}
				}
			}
			
			if (state == State.attached && touchedDown) 
			{
				if (Mathf.Round(gameObject.transform.localEulerAngles.x) == this.toAngle.x)
				{
					if (getLocalMoveDirection().x < 0)
					{
						this.AttachMove();
						GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
					}
				}
			}
		}
		
		public override void onTouchUp()
		{
			base.onTouchUp ();
			// Releasing the part in any state except attached drops it to detached, so a half-slid
			// part never stays in attached_move.
			if (state != State.attached)
				this.Detach ();
			else
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
		
		public override void onUpdate()
		{
			base.onUpdate();
			if (touchedDown) 
			{
				if (state == State.detached) 
				{
					this.freeMove(this.toAngle);
				}
				else if (state == State.attached_move)
				{
					this.deltaMove(this.toAngle);
				}
				else if (state == State.attached)
				{
					// While held and attached, the part turns toward toAngle by 500 * deltaTime
					// each frame; once released, it turns back toward fromAngle. This means it can
					// only leave attached while it is held at toAngle.
					if (Mathf.Round(gameObject.transform.localEulerAngles.x) != this.toAngle.x)
						SpringRotate(500*Time.deltaTime, this.toAngle);
				}
			}
			else
			{
				if (state == State.attached)
				{
					if (Mathf.Round(gameObject.transform.localEulerAngles.x) != this.fromAngle.x)
						SpringRotate(500*Time.deltaTime, this.fromAngle);
				}
			}
			CheckState();
		}
	}
}
