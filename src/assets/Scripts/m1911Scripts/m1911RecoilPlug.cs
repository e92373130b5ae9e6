/*
 * Runs the M1911 recoil spring plug as a small state machine: locked (attached), sliding along the
 * slide's AttachedBounds segment (preattached or predetached), or loose (detached). Each onUpdate
 * first moves the plug for the current touch and state, then CheckState tests this frame's
 * position and drag direction to switch state, set moveBoundsObj, reparent the plug and play a
 * sound. The slide, barrel bushing, recoil guide and recoil spring are read from m1911GameCtrl in
 * onStart, and their states gate the transitions.
 */
using UnityEngine;

/*
 * Контроллер упора возвратной пружины пистолета м1911
 * Удерживается втулкой ствола, при повороте втулки выталкивается пружиной
 */
namespace Assets.Scripts
{
	public class m1911RecoilPlug : DetailController
	{
		public enum State
		{
			attached,//заперт втулкой
			detached,//не соединен
			preattached,//вставляется
			predetached,//вынимается
		}
		public State state = State.attached;

		//отрезок в затворе: от запертого положения до выхода из затвора
		public GameObject AttachedBounds;
		public GameObject DetachedBounds;

		//зона, в которой можно начинать вставлять упор в затвор
		public Collider ConnectZone;
		public GameObject ConnectPoint;

		//звуки
		public AudioClip soundRelease;
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundAttach;

		//подключенные детали
		m1911Slide slideObj;
		m1911BarrelBushing barrelBushingObj;
		m1911RecoilGuide recoilGuideObj;
		m1911RecoilSpring recoilSpringObj;

		/// <summary>
		/// Caches the sibling parts once; CheckState and onUpdate read their state fields every
		/// frame and throw NullReferenceException if these are still unset.
		/// </summary>
		public override void onStart()
		{
			base.onStart();
			slideObj = ((m1911GameCtrl)game).slideObj;
			barrelBushingObj = ((m1911GameCtrl)game).barrelBushingObj;
			recoilGuideObj = ((m1911GameCtrl)game).recoilGuideObj;
			recoilSpringObj = ((m1911GameCtrl)game).recoilSpringObj;
		}

		public override void onAllDetach()
		{
			Detach();
			transform.parent = ((m1911GameCtrl)game).M1911A1_frame.transform;
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			Attach();
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			base.onAllAttach();
		}

		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = DetachedBounds;
		}

		/// <summary>
		/// In this class PreAttach and PreDetach differ only in the state value; CheckState and
		/// onUpdate treat both alike, keeping the plug under the slide and bounded by
		/// AttachedBounds.
		/// </summary>
		public void PreAttach()
		{
			state = State.preattached;
			moveBoundsObj = AttachedBounds;
			transform.parent = slideObj.transform;
		}

		public void PreDetach()
		{
			state = State.predetached;
			moveBoundsObj = AttachedBounds;
			transform.parent = slideObj.transform;
		}

		public void Attach()
		{
			state = State.attached;
			moveBoundsObj = AttachedBounds;
			transform.parent = slideObj.transform;
			transform.position = AttachedBounds.transform.position;
			transform.localEulerAngles = toAngle;
		}

		void CheckState()
		{
			if (state == State.attached)
			{
				//втулка повернута - упор освобождается
				if (touchedDown && barrelBushingObj.state != m1911BarrelBushing.State.attached)
				{
					if (getLocalMoveDirection().x > 0)
					{
						PreDetach();
						GetComponent<AudioSource>().PlayOneShot(soundRelease);
						((m1911GameCtrl)game).moveDetachingProgress(3);
					}
				}
			}

			if (state == State.preattached || state == State.predetached)
			{
				// AttachedBounds marks the locked end and its first child the exit end. Vector3 ==
				// is Unity's approximate test (within about 1e-5), so these branches fire only
				// when the plug sits on an end point: pushed toward -x to lock, or pulled toward
				// +x to come free.
				if (transform.position == AttachedBounds.transform.position)
				{
					if (getLocalMoveDirection().x < 0)
					{
						Attach();
						GetComponent<AudioSource>().PlayOneShot(soundAttach);
						// Ends the drag at once; with the state now attached, onTouchUp makes the
						// body kinematic and the held branch of onUpdate stops moving it.
						onTouchUp();
					}
				}

				if (transform.position == AttachedBounds.transform.GetChild(0).transform.position)
				{
					if (getLocalMoveDirection().x > 0)
					{
						Detach();
						GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
					}
				}
			}

			if (state == State.detached)
			{
				if (isPointCollidesFromCamera(ConnectZone, ConnectPoint.transform.position))
				{
					if (getLocalMoveDirection().x < 0)
					{
						// Insertion starts only when the slide is not detached, the bushing is in
						// attached_removing_spring and the guide is attached_on_slide; otherwise a
						// drag inside ConnectZone does nothing.
						if (slideObj.state != m1911Slide.State.detached && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide)
						{
							PreAttach();
							GetComponent<AudioSource>().PlayOneShot(soundConnect);
						}
					}
				}
			}
		}

		public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);
			if (state == State.detached)
				transform.parent = slideObj.transform;
		}

		public override void onTouchUp()
		{
			base.onTouchUp();
			if (state == State.detached)
			{
				gameObject.GetComponent<Rigidbody>().isKinematic = false;
				transform.parent = ((m1911GameCtrl)game).M1911A1_frame.transform;
			}
			else
			{
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
		}

		public override void onUpdate()
		{
			base.onUpdate();

			// Held: a loose plug uses freeMove with fromAngle, a sliding one deltaMove with
			// toAngle, and a locked one is not moved here. Released: a sliding plug is pushed
			// along its parent's right axis by 0.1 × deltaTime, about 0.0017 per frame at 60 fps,
			// but only while guide and spring are both attached.
			if (touchedDown)
			{
				if (state == State.detached)
					freeMove(fromAngle);
				else if (state != State.attached)
					deltaMove(toAngle);
			}
			else
			{
				//незапертый упор выталкивается пружиной
				if ((state == State.preattached || state == State.predetached) && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached)
					springMove(transform.parent.right * Time.deltaTime * 0.1f, toAngle);
			}

			CheckState();
		}
	}
}
