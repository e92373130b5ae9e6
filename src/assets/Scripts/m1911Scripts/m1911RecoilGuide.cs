/*
 * Moves the recoil spring guide through three states: seated in the slide, sliding along
 * PreDetachedBounds, and loose. CheckState changes state from the drag direction on local x and
 * exact arrival at either end of PreDetachedBounds, reporting assembly step 4 or disassembly step
 * 6. Pulling the guide out needs the slide off the frame. Putting it in needs the slide off, the
 * barrel in attached_unmove and the recoil spring attached. It is parented to the slide while
 * seated, sliding or held, and to the frame, under physics, when loose.
 */
using UnityEngine;

/*
 * Контроллер направляющей возвратной пружины пистолета м1911
 * Вынимается из снятого затвора назад, вставляется вместе с пружиной
 */
namespace Assets.Scripts
{
	public class m1911RecoilGuide : DetailController
	{
		public enum State
		{
			detached,//не соединена
			attached_on_slide,//стоит в затворе
			predetached,//вставляется или вынимается
		}
		public State state = State.attached_on_slide;

		public GameObject DetachedBounds;
		public GameObject PreDetachedBounds;
		public GameObject AttachedOnSlideBounds;

		//зона, в которой можно начинать вставлять направляющую в затвор
		public Collider ConnectZone;
		public GameObject ConnectPoint;

		//звуки
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundIn;

		//подключенные детали
		m1911Slide slideObj;
		m1911Barrel barrelObj;
		m1911RecoilSpring recoilSpringObj;

		public override void onStart()
		{
			base.onStart();
			slideObj = ((m1911GameCtrl)game).slideObj;
			barrelObj = ((m1911GameCtrl)game).barrelObj;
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
			AttachToSlide();
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			base.onAllAttach();
		}

		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = DetachedBounds;
			// Only the loose guide keeps its mesh collider enabled.
			gameObject.GetComponent<MeshCollider>().enabled = true;
		}

		public void PreDetach()
		{
			state = State.predetached;
			moveBoundsObj = PreDetachedBounds;
			transform.parent = slideObj.transform;
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}

		public void AttachToSlide()
		{
			state = State.attached_on_slide;
			moveBoundsObj = AttachedOnSlideBounds;
			transform.parent = slideObj.transform;
			// The guide snaps to the seated point and the seated rotation, so a guide arriving
			// from the slide ends up exactly aligned.
			transform.position = AttachedOnSlideBounds.transform.position;
			transform.localEulerAngles = toAngle;
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}

		void CheckState()
		{
			if (state == State.attached_on_slide)
			{
				// Removal starts only when the guide is held, the slide is off the frame and the
				// drag is toward -x.
				if (touchedDown && slideObj.state == m1911Slide.State.detached)
				{
					if (getLocalMoveDirection().x < 0)
						PreDetach();
				}
			}

			if (state == State.predetached)
			{
				// At the PreDetachedBounds origin with a drag toward +x, the guide goes back into
				// the slide, the touch ends and step 4 is reported. At the first child with a drag
				// toward -x, it comes out and step 6 is reported. Both positions are compared
				// exactly.
				if (transform.position == PreDetachedBounds.transform.position)
				{
					if (getLocalMoveDirection().x > 0)
					{
						AttachToSlide();
						GetComponent<AudioSource>().PlayOneShot(soundIn);
						onTouchUp();
						((m1911GameCtrl)game).moveAttachingProgress(4);
					}
				}

				if (transform.position == PreDetachedBounds.transform.GetChild(0).transform.position)
				{
					if (getLocalMoveDirection().x < 0)
					{
						Detach();
						((m1911GameCtrl)game).moveDetachingProgress(6);
						GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
					}
				}
			}

			if (state == State.detached)
			{
				// Insertion starts when, seen from the camera, ConnectPoint falls inside
				// ConnectZone and the drag is toward +x.
				if (isPointCollidesFromCamera(ConnectZone, ConnectPoint.transform.position))
				{
					if (getLocalMoveDirection().x > 0)
					{
						//направляющая вставляется с пружиной в затвор со стволом
						if (slideObj.state == m1911Slide.State.detached && barrelObj.state == m1911Barrel.State.attached_unmove && recoilSpringObj.state == m1911RecoilSpring.State.attached)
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
			if (state == State.detached)
				transform.parent = slideObj.transform;
		}

		/// <summary>
		/// On release, a loose guide returns to the frame with physics on; in every other state it
		/// stays kinematic.
		/// </summary>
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

			if (touchedDown)
			{
				// A seated guide does not follow the touch; only a loose guide moves freely and a
				// predetached one moves along its bounds.
				if (state == State.detached)
					freeMove(fromAngle);
				else if (state == State.predetached)
					deltaMove(toAngle);
			}

			CheckState();
		}
	}
}
