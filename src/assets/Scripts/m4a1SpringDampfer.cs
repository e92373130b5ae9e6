using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1SpringDampfer : DetailController
	{
		public enum State
		{
			detached,
			preattached,
			attached
		}
		
		public State state = State.attached;

		/// <summary>
		/// Если обьект отсюеивается от точки detachedBounds, то его угол вращения выставляется в это значение
		/// </summary>
		public Vector3 detachStartAngle;
		
		public GameObject detachedBounds;
		public GameObject preattachedBounds;
		public GameObject attachedBounds;
		
		//привязать к этому gameObject обьект при детаче.
		public GameObject detachedParent;
		
		//привязать к этому gameObject обьект после аттача.
		public GameObject attachedParent;
		
		//присвоить обьект на пружинку возвратную.
		public GameObject VozvratSpring;
		
		// от этой точки будет выталкиваться затвор после аттача
		public GameObject SlidePusherPoint;
		
		// дефотл позиция пружинки
		public GameObject SpringEndDefaultPos;
		
		//Dampfer
		public DetailController SpringEndObj;
		
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundRemove;
		public AudioClip soundPreattach;
		
		private m4a1Lower LowerObj;
		private m4a1ZatvornayaRama ZatvornayaRamaObj;
		
		public override void onStart()
		{
			base.onStart();
			LowerObj = ((m4a1GameController) game).LowerObj;
			ZatvornayaRamaObj = ((m4a1GameController) game).ZatvornayaRamaObj;
		}
		
		public override void onAllDetach()
		{
			Detach();
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false;
			base.onAllDetach();
			transform.localEulerAngles = detachStartAngle;
		}

		public override void onAllAttach()
		{
			Attach();
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			base.onAllAttach();

		}

		/// <summary>
		/// Отсюеивает обьект c пружинкой
		/// </summary>
		private void DetachBySpring()
		{
			Detach();
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false;
			((Rigidbody)gameObject.GetComponent("Rigidbody")).AddForceAtPosition (-transform.parent.forward * 100.0f, gameObject.transform.position);
		}
		
		/// <summary>
		/// Возводит обьект для отсюевивания
		/// </summary>
		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = detachedBounds;
			
			gameObject.transform.parent = detachedParent.transform;
		}
		
		/// <summary>
		/// Возводит обьект для возвдения
		/// </summary>
		public void PreAttach()
		{
			state = State.preattached;
			moveBoundsObj = preattachedBounds;
			
			gameObject.transform.parent = attachedParent.transform;
		}
		
		/// <summary>
		/// Приращивает обьект
		/// </summary>
		public void Attach()
		{
			state = State.attached;
			moveBoundsObj = attachedBounds;
			
			gameObject.transform.position = attachedBounds.transform.position; // ставим на координаты аттачцед бондсов
			gameObject.transform.parent = attachedParent.transform; // родитель аттачед
			gameObject.transform.localEulerAngles = fromAngle;	// угол поворота 
		}

		/// <summary>
		/// Проверяет состояние, если состояние изменяется, происходит som переход
		/// </summary>
		private void CheckState()
		{
			/// в позиции присоединенн, можно его отсоеденить.
			if ( state == State.attached )
			{
				// если нажат на обьект и обьект в позиции присоеденен.
				if ( touchedDown && transform.position == attachedBounds.transform.position )
				{
					// двигает тудато, кудати стало быть надо.
					if ( getLocalMoveDirection().z < 0.0 )
					{
						// отсоеденяем его для возможности отсоединения.
						PreAttach();
						GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
					}
				}

				if ( ! touchedDown && LowerObj.state == m4a1Lower.State.attached )
				{
					if ( ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached || ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attachedZaderjka )
					{
						transform.position = SlidePusherPoint.transform.position;
						keepInBounds();
					}
				}

				// двигать возвратную пружину.
				SpringEndObj.springMove (SpringEndObj.transform.forward, SpringEndObj.toAngle);
			}
			else
			{
				// возвращяем возвратную пружинку в свое дефолтное положение
				SpringEndObj.transform.position = SpringEndDefaultPos.transform.position;
			}
			
			if ( state == State.preattached )
			{
				// если наша позиция совпала с attachedBounds (кооринаты препридения). 
				if ( transform.position == attachedBounds.transform.position )
				{
					if ( getLocalMoveDirection().z > 0.0 )
					{
						Attach();
						GetComponent<AudioSource>().PlayOneShot(soundConnect);
						
						game.moveAttachingProgress(4);
					}
				}
				
				if ( transform.position == preattachedBounds.transform.position )
				{
					if ( getLocalMoveDirection().z < 0.0 )
					{
						if ( touchedDown )
						{
							Detach();
						}
						else
						{
							DetachBySpring();
						}
						
						GetComponent<AudioSource>().PlayOneShot(soundRemove);
						game.moveDetachingProgress(4);
					}
				}			
			}

			if ( state == State.detached )
			{
				if ( getLocalMoveDirection().x > 0.0 && isPointCollidesFromCamera ( preattachedBounds.GetComponent<Collider>(), transform.position ) && LowerObj.state != m4a1Lower.State.attached )
				{
					PreAttach();
					
					GetComponent<AudioSource>().PlayOneShot(soundPreattach);
				}
			} 
		}

		public override void onTouchUp ()
		{
			base.onTouchUp ();

			if ( state != State.detached )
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
					// вестинг свободного перемещения объекта по экрану для его отсоединения.
					freeMove(attachedParent.transform.localEulerAngles);
				}
				else
				{
					// вестинг потяни-тяни с параметрами поворота к 0
					deltaMove(fromAngle);
				}
			}
			else
			{
				if ( state == State.attached )
				{
					if ( transform.position != attachedBounds.transform.position )
					{
						// перемещение вперед по направлению к вороту.
						springMove( -transform.parent.forward * Time.deltaTime * 10.0f, fromAngle ); 
					}
				}
				if ( state == State.preattached )
				{
					if ( transform.position != preattachedBounds.transform.position )
					{
						springMove( -transform.parent.forward * Time.deltaTime * 10.0f, fromAngle );
					}
				}
			}
			
			CheckState();
			
		}
	}
}
