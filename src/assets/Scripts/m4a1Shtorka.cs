/*
 * A hinged part whose closed and opened states follow its z rotation. While touched, onUpdate
 * turns the drag's local z motion into a clamped target angle, ShtorkaAngle, and spring-rotates
 * toward it. When released while opened, it springs back to toAngle. CheckState opens it once its
 * rounded z angle leaves fromAngle.z, and closes it on returning there while moving toward +z. The
 * state of ZatvornayaRamaObj and whether pushPoint lies in pushZone decide whether the closed
 * position can hold.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Shtorka : DetailController
	{
		public enum State
		{
			closed,
			opened
		}
		
		public State state = State.opened;

		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		
		public Vector3 PreopenedAngle;
		
		public Transform pushPoint;
		public GameObject pushZone;
		
		/// <summary>
		/// The drag target is recopied from the transform while springing open, so a new drag
		/// starts from the current angle.
		/// </summary>
		private Vector3 ShtorkaAngle;
		
		private m4a1ZatvornayaRama ZatvornayaRamaObj;
		
		public override void onStart()
		{
			base.onStart();
			ShtorkaAngle = transform.localEulerAngles;
			ZatvornayaRamaObj = ((m4a1GameController) game).ZatvornayaRamaObj;
		}
		
		public override void onAllDetach()
		{
			Open ();
			gameObject.transform.localEulerAngles = toAngle;
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			Close ();
			base.onAllAttach();
		}

		public void Open()
		{
			state = State.opened;
		}
		
		public void Close()
		{
			state = State.closed;
			gameObject.transform.localEulerAngles = fromAngle;
			
			// Closing ends any drag in progress.
			onTouchUp();
		}


		private void CheckState()
		{
			if ( state == State.closed )
			{
				if ( ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached )
				{
					// pushZone needs at least two Collider components, or these indexes throw
					// IndexOutOfRangeException.
					if ( ( pushZone.GetComponents<Collider>()[0].bounds.Contains( pushPoint.position ) || 
					      	pushZone.GetComponents<Collider>()[1].bounds.Contains( pushPoint.position ) ) )
					{
						// If PreopenedAngle.z rounds to a value other than fromAngle.z, the check
						// just below opens the part in the same call.
						transform.localEulerAngles = PreopenedAngle;
					}
				}

				// Rounding compares whole degrees: with fromAngle.z 0, a z of 0.4 counts as
				// closed, but a tilt of -0.4 reads as 359.6, rounds to 360 and opens.
				if ( Mathf.Round ( transform.localEulerAngles.z ) != fromAngle.z )
				{
					Open();
					GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
				}
			}
			
			// Если открыта
			if ( state == State.opened )
			{
				// если в закрытом положении
				if ( Mathf.Round( transform.localEulerAngles.z ) == fromAngle.z )
				{
					// Если двигаем по направлению к рычагу
					if ( getLocalMoveDirection().z > 0.0 )
					{
						if ( ! ( pushZone.GetComponents<Collider>()[0].bounds.Contains ( pushPoint.position ) 
						        || pushZone.GetComponents<Collider>()[1].bounds.Contains ( pushPoint.position ) ) )
						{
							// With ZatvornayaRamaObj attached, closing also needs pushPoint
							// outside both zones, and with it not attached, the next block closes
							// the part regardless.
							if ( ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached)
							{
								Close();
								GetComponent<AudioSource>().PlayOneShot(soundConnect);
							}
						}
						if ( ZatvornayaRamaObj.state != m4a1ZatvornayaRama.State.attached )
						{
							Close();
							GetComponent<AudioSource>().PlayOneShot(soundConnect);
						}
					}
				}
			}
			
		}
		
		public override void onUpdate ()
		{
			base.onUpdate ();
			
			/// код движения
			
			// Если трогаем обьект
			if ( touchedDown )
			{
				// двигаем обьект по заданной траектории
				
				// вестинг потяни-тяни с пружинкой.
				ShtorkaAngle.z -= getLocalMoveDirection().z * 1000;
				// For example, a local z move of 0.01 lowers the target by 10 degrees before
				// clamping.
				ShtorkaAngle.z = Mathf.Clamp (ShtorkaAngle.z, fromAngle.z, toAngle.z);

				SpringRotate (Time.deltaTime * 720, ShtorkaAngle);
			}
			else
			{
				if ( state == State.opened )
				{
					// вестинг пружинки. анимированный переход в открытое состояние. 
					if ( gameObject.transform.localEulerAngles.z != toAngle.z )
					{
						// The opening spring turns at 5000 per second, against 720 for the drag.
						SpringRotate(Time.deltaTime * 5000, toAngle);
						
						ShtorkaAngle = transform.localEulerAngles;
					}
				}
			}
			
			CheckState();
			
		}
		
	}
}
