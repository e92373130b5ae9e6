/*
 * Drives the barrel bushing as a four-state machine that the user works by turning and sliding it.
 * In attached and attached_removing_spring it only rotates between AttachedAngle and
 * RemovingSpringAngle. In predetached it slides along AttachBounds inside the slide, and in
 * detached it moves freely and is parented to the frame. Each frame, onUpdate moves or rotates the
 * bushing from the touch direction, then CheckState reads the new angle or position to switch
 * state, play a sound and report progress. Transitions read the slide, barrel, guide and plug
 * references cached in onStart, so onStart must run before the first update.
 */
using UnityEngine;

/*
 * Контроллер втулки ствола пистолета м1911
 * Поворотом запирает и освобождает упор возвратной пружины
 */
namespace Assets.Scripts
{
	public class m1911BarrelBushing : DetailController
	{
		public enum State
		{
			attached,//повернута и запирает упор пружины
			attached_removing_spring,//повернута для снятия упора пружины
			detached,//не соединена
			predetached,//вставляется или вынимается
		}
		/// <summary>
		/// Starts assembled; onAllAttach and onAllDetach reset it, and CheckState moves it one step
		/// at a time.
		/// </summary>
		public State state = State.attached;

		//отрезок в затворе: от места втулки до выхода из затвора
		public GameObject AttachBounds;
		public GameObject DetachBounds;

		public Vector3 AttachedAngle;
		public Vector3 RemovingSpringAngle;

		public GameObject connectPoint;

		//звуки
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundRotate;
		public AudioClip soundAttach;

		//подключенные детали
		m1911Slide slideObj;
		m1911Barrel barrelObj;
		m1911RecoilGuide recoilGuideObj;
		m1911RecoilPlug recoilPlugObj;

		public override void onStart()
		{
			base.onStart();
			// These references are cached once, and the cast requires game to be an m1911GameCtrl.
			slideObj = ((m1911GameCtrl)game).slideObj;
			barrelObj = ((m1911GameCtrl)game).barrelObj;
			recoilGuideObj = ((m1911GameCtrl)game).recoilGuideObj;
			recoilPlugObj = ((m1911GameCtrl)game).recoilPlugObj;
		}

		public override void onAllDetach()
		{
			Detach();
			// A loose bushing hangs under the frame and is non-kinematic, so physics moves it.
			transform.parent = ((m1911GameCtrl)game).M1911A1_frame.transform;
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			Attach();
			transform.localEulerAngles = AttachedAngle;
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			base.onAllAttach();
		}

		public void Detach()
		{
			// Only the detached state keeps the mesh collider enabled; attached,
			// attached_removing_spring and predetached all disable it.
			state = State.detached;
			moveBoundsObj = DetachBounds;
			gameObject.GetComponent<MeshCollider>().enabled = true;
		}

		public void PreDetach()
		{
			state = State.predetached;
			transform.parent = slideObj.transform;
			moveBoundsObj = AttachBounds;
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}

		public void RemovingSpring()
		{
			state = State.attached_removing_spring;
			transform.parent = slideObj.transform;
			moveBoundsObj = AttachBounds;
			// Snaps onto the AttachBounds origin, the same point the predetached check looks for.
			transform.position = AttachBounds.transform.position;
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}

		public void Attach()
		{
			state = State.attached;
			transform.parent = slideObj.transform;
			moveBoundsObj = AttachBounds;
			transform.position = AttachBounds.transform.position;
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}

		void CheckState()
		{
			if (state == State.attached)
			{
				// Turning toward +x unlocks the bushing when the rounded x angle equals
				// RemovingSpringAngle.x. For example, if that value is 90, then 89.6 rounds to 90
				// and matches, but 89.4 does not.
				if (touchedDown && getLocalMoveDirection().x > 0)
				{
					if (Mathf.Round(transform.localEulerAngles.x) == RemovingSpringAngle.x)
					{
						RemovingSpring();
						GetComponent<AudioSource>().PlayOneShot(soundRotate);
					}
				}
			}

			if (state == State.attached_removing_spring)
			{
				if (touchedDown && getLocalMoveDirection().x < 0)
				{
					//втулка запирает вставленный упор пружины
					if (Mathf.Round(transform.localEulerAngles.x) == AttachedAngle.x && recoilPlugObj.state == m1911RecoilPlug.State.attached)
					{
						Attach();
						GetComponent<AudioSource>().PlayOneShot(soundAttach);
						// After locking, the touch ends at once and assembly progress 7 is
						// reported.
						onTouchUp();
						((m1911GameCtrl)game).moveAttachingProgress(7);
					}
				}

				// Pulling toward +x starts removal only when both the guide and the plug are
				// already out; otherwise the bushing stays turned.
				if (touchedDown && getLocalMoveDirection().x > 0)
				{
					//вынуть втулку можно после направляющей и упора пружины
					if (recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.detached)
						PreDetach();
				}
			}

			if (state == State.predetached)
			{
				// Exact equality with the two ends of AttachBounds decides the outcome. Pushed in
				// to the origin, the bushing returns to attached_removing_spring (progress 2);
				// pulled out to the first child, it becomes detached (detaching progress 8).
				if (transform.position == AttachBounds.transform.position)
				{
					if (getLocalMoveDirection().x < 0)
					{
						RemovingSpring();
						GetComponent<AudioSource>().PlayOneShot(soundAttach);
						onTouchUp();
						((m1911GameCtrl)game).moveAttachingProgress(2);
					}
				}

				if (transform.position == AttachBounds.transform.GetChild(0).transform.position)
				{
					if (getLocalMoveDirection().x > 0)
					{
						Detach();
						((m1911GameCtrl)game).moveDetachingProgress(8);
						GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
					}
				}
			}

			if (state == State.detached)
			{
				// A loose bushing connects when, seen from the camera, connectPoint falls inside
				// the AttachBounds collider while the drag is toward -x. It also needs the slide
				// off the frame and the barrel in attached_unmove.
				if (isPointCollidesFromCamera(AttachBounds.GetComponent<Collider>(), connectPoint.transform.position))
				{
					if (getLocalMoveDirection().x < 0)
					{
						if (slideObj.state == m1911Slide.State.detached && barrelObj.state == m1911Barrel.State.attached_unmove)
						{
							PreDetach();
							GetComponent<AudioSource>().PlayOneShot(soundConnect);
						}
					}
				}
			}
		}

		public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);
			// While held, a detached bushing is parented to the slide; onTouchUp hands it back to
			// the frame and to physics.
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

			// The drag direction on local x picks the target angle: +x rotates toward
			// RemovingSpringAngle and -x toward AttachedAngle. The step is 270 × 2 = 540 ×
			// deltaTime, about 9 at 60 fps.
			if (touchedDown)
			{
				if (state == State.attached || state == State.attached_removing_spring)
				{
					if (getLocalMoveDirection().x > 0)
						SpringRotate(270 * Time.deltaTime * 2f, RemovingSpringAngle);
					if (getLocalMoveDirection().x < 0)
						SpringRotate(270 * Time.deltaTime * 2f, AttachedAngle);
				}
				if (state == State.predetached)
					deltaMove(RemovingSpringAngle);
				if (state == State.detached)
					freeMove(RemovingSpringAngle);
			}
			else
			{
				// When released, a turned bushing springs back to the angle of its current state.
				if (state == State.attached)
					SpringRotate(270 * Time.deltaTime * 2f, AttachedAngle);
				if (state == State.attached_removing_spring)
					SpringRotate(270 * Time.deltaTime * 2f, RemovingSpringAngle);
			}

			// The state checks run after the move so they see this frame's angle and position.
			CheckState();
		}
	}
}
