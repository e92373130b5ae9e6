/*
 * Runs the M1911 recoil spring as three states: on the guide (attached), sliding along the guide's
 * AttachedBounds segment (predetached), or loose (detached). onUpdate moves it for the touch, then
 * CheckState switches state from the position and drag direction. The spring only comes off or
 * goes on while the recoil guide is itself detached, read through the guide reference cached in
 * onStart.
 */
using UnityEngine;

/*
 * Контроллер возвратной пружины пистолета м1911
 * Снимается с вынутой направляющей и надевается на нее
 */
namespace Assets.Scripts
{
	public class m1911RecoilSpring : DetailController
	{
		public enum State
		{
			detached,//не соединена
			predetached,//надевается или снимается
			attached,//надета на направляющую
		}
		public State state = State.attached;

		//отрезок по направляющей: от упора до ее конца
		public GameObject AttachedBounds;
		public GameObject DetachedBounds;

		//зона, в которой можно начинать надевать пружину на направляющую
		public Collider ConnectZone;
		public GameObject ConnectPoint;

		//звуки
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;

		//подключенные детали
		m1911RecoilGuide recoilGuideObj;

		public override void onStart()
		{
			base.onStart();
			recoilGuideObj = ((m1911GameCtrl)game).recoilGuideObj;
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

		public void PreDetach()
		{
			state = State.predetached;
			moveBoundsObj = AttachedBounds;
			transform.parent = recoilGuideObj.transform;
		}

		public void Attach()
		{
			state = State.attached;
			moveBoundsObj = AttachedBounds;
			transform.parent = recoilGuideObj.transform;
			transform.position = AttachedBounds.transform.position;
			transform.localEulerAngles = toAngle;
		}

		void CheckState()
		{
			if (state == State.attached)
			{
				// Pulling toward local +x starts removal only once the guide is out of the gun;
				// otherwise a touch on the attached spring changes nothing.
				if (touchedDown && recoilGuideObj.state == m1911RecoilGuide.State.detached)
				{
					if (getLocalMoveDirection().x > 0)
						PreDetach();
				}
			}

			if (state == State.predetached)
			{
				// The segment runs from AttachedBounds, at the plug end, to its first child at the
				// guide's end. Reaching the first while pushing toward -x seats the spring and
				// ends the drag; reaching the second while pulling toward +x frees it.
				if (transform.position == AttachedBounds.transform.position)
				{
					if (getLocalMoveDirection().x < 0)
					{
						Attach();
						GetComponent<AudioSource>().PlayOneShot(soundConnect);
						onTouchUp();
						((m1911GameCtrl)game).moveAttachingProgress(3);
					}
				}

				if (transform.position == AttachedBounds.transform.GetChild(0).transform.position)
				{
					if (getLocalMoveDirection().x > 0)
					{
						Detach();
						((m1911GameCtrl)game).moveDetachingProgress(7);
						GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
					}
				}
			}

			if (state == State.detached)
			{
				if (isPointCollidesFromCamera(ConnectZone, ConnectPoint.transform.position))
				{
					// A loose spring inside ConnectZone, pushed toward -x onto a removed guide,
					// goes straight to predetached; this class has no separate preattached state.
					if (getLocalMoveDirection().x < 0 && recoilGuideObj.state == m1911RecoilGuide.State.detached)
					{
						PreDetach();
						GetComponent<AudioSource>().PlayOneShot(soundConnect);
					}
				}
			}
		}

		public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);
			if (state == State.detached)
				transform.parent = recoilGuideObj.transform;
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

			// A seated spring is not moved by touch here, and unlike the plug nothing in this
			// method pushes a released predetached spring.
			if (touchedDown)
			{
				if (state == State.detached)
					freeMove(fromAngle);
				else if (state == State.predetached)
					deltaMove(toAngle);
			}

			CheckState();
		}
	}
}
