/*
 * Models the magazine as it moves between loose, sliding in the well and latched, and keeps its
 * visible rounds in step with ammo_size. A loose magazine moves freely in detachedBounds, while a
 * sliding or latched one moves along its segment. CheckState switches state from the drag
 * direction on local z and exact position checks. It works with the catch, the slide stop, the
 * cartridge emitter and the follower. onAllDetach sends it to respawnPoint fully loaded, and
 * touching reloadObject triggers onAllDetach while the magazine is not full.
 */
using UnityEngine;

/*
 * Контроллер магазина пистолета м1911
 */
namespace Assets.Scripts
{
	public class m1911Magazine : DetailController
	{
		public enum State
		{
			detached,//не соединен
			attached_move,//вставляется или вынимается
			attached,//соединен и заперт защелкой
		}
		public State state = State.attached;

		public GameObject detachedBounds;
		public GameObject predetachedBounds;
		public GameObject attachedBounds;

		public int ammo_size;
		/// <summary>
		/// bullets needs at least MAX_AMMO entries, because redrawBullets indexes 0 to MAX_AMMO-1.
		/// </summary>
		public int MAX_AMMO = 7;

		//перезаряжать ли магазин при касании объекта перезарядки
		public bool isReloadOnDetach;

		public GameObject respawnPoint;
		public GameObject reloadObject;

		public GameObject[] bullets;

		//звуки
		public AudioClip soundClipIn1;
		public AudioClip soundClipIn2;
		public AudioClip soundClipOut1;
		public AudioClip soundClipOut2;
		public AudioClip soundReload;

		//подключенные детали
		m1911MagazineCatch magazineCatchObj;
		m1911SlideStop slideStopObj;
		m1911BulletEmmiter BulletEmmiterObj;

		public override void onStart()
		{
			base.onStart();
			isReloadOnDetach = true;

			magazineCatchObj = ((m1911GameCtrl)game).magazineCatchObj;
			slideStopObj = ((m1911GameCtrl)game).slideStopObj;
			BulletEmmiterObj = ((m1911GameCtrl)game).BulletEmmiterObj;
		}

		public override void onAllDetach()
		{
			Detach();
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			base.onAllDetach();
			transform.localEulerAngles = fromAngle;
			transform.position = respawnPoint.transform.position;
			reloadBullets(MAX_AMMO);
		}

		public override void onAllAttach()
		{
			Attach();
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			base.onAllAttach();
		}

		public override void OnCollision(Collision collision)
		{
			base.OnCollision(collision);

			// A touch of reloadObject reloads only while isReloadOnDetach is set and the magazine
			// is short; with MAX_AMMO 7, a magazine holding 7 ignores it.
			if (isReloadOnDetach && ammo_size < MAX_AMMO)
			{
				if (collision.gameObject == reloadObject)
				{
					onAllDetach();
					GetComponent<AudioSource>().PlayOneShot(soundReload);
				}
			}
		}

		public void removeOneBullet()
		{
			ammo_size--;
			// The clamp keeps an empty magazine at 0 rather than -1.
			ammo_size = Mathf.Clamp(ammo_size, 0, MAX_AMMO);
			redrawBullets();
		}

		//прячет верхний патрон, пока он подается затвором
		public void hideUpperBullet(bool doHide)
		{
			if (doHide)
				bullets[ammo_size - 1].SetActive(false);
		}

		public void reloadBullets(int bulletNumber)
		{
			// Out-of-range requests are clamped, so 10 becomes 7 with MAX_AMMO 7; the follower is
			// then set to match the final count.
			ammo_size = Mathf.Clamp(bulletNumber, 0, MAX_AMMO);
			redrawBullets();
			((m1911GameCtrl)game).magFollowerObj.Reload(ammo_size);
		}

		/// <summary>
		/// Shows exactly the first ammo_size rounds; for example, 3 shows indexes 0–2 and hides the
		/// rest.
		/// </summary>
		void redrawBullets()
		{
			for (int i = 0; i < MAX_AMMO; i++)
				bullets[i].SetActive(i < ammo_size);
		}

		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = detachedBounds;
			gameObject.GetComponent<MeshCollider>().enabled = true;
		}

		public void AttachMove()
		{
			state = State.attached_move;
			moveBoundsObj = predetachedBounds;

			//патрон, поданный из магазина, возвращается в магазин
			if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
			{
				BulletEmmiterObj.Unload();
				bullets[ammo_size - 1].SetActive(true);
			}
			slideStopObj.setUpStoper();

			gameObject.GetComponent<MeshCollider>().enabled = true;
		}

		public void Push()
		{
			if (state == State.attached)
			{
				AttachMove();
				// Only a latched magazine is released. It moves to the attachedBounds origin, the
				// same point where CheckState latches it again.
				transform.position = attachedBounds.transform.position;
				GetComponent<AudioSource>().PlayOneShot(soundClipOut1);
			}
		}

		public void Attach()
		{
			state = State.attached;
			moveBoundsObj = attachedBounds;
			transform.localEulerAngles = toAngle;
			// The magazine is seated at attachedBounds' first child; the onTouchUp below then
			// makes it kinematic because the state is no longer detached.
			transform.position = attachedBounds.transform.GetChild(0).transform.position;
			slideStopObj.setUpStoper();

			onTouchUp();
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}

		void CheckState()
		{
			if (state == State.detached)
			{
				// A loose magazine enters the well when dragged toward +z while the camera sees it
				// over predetachedBounds.
				if (getLocalMoveDirection().z > 0f && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), transform.position))
				{
					AttachMove();
					GetComponent<AudioSource>().PlayOneShot(soundClipIn1);
				}
			}
			else if (state == State.attached_move)
			{
				// Out at the predetachedBounds origin moving -z, the magazine becomes detached
				// (disassembly progress 1). In at the attachedBounds origin moving +z, it latches,
				// the catch is kicked and assembly progress 8 is reported.
				if (getLocalMoveDirection().z < 0f && predetachedBounds.transform.position == transform.position)
				{
					Detach();
					((m1911GameCtrl)game).moveDetachingProgress(1);
					GetComponent<AudioSource>().PlayOneShot(soundClipOut2);
				}

				if (getLocalMoveDirection().z > 0f && attachedBounds.transform.position == transform.position)
				{
					Attach();
					magazineCatchObj.PushOnce();
					GetComponent<AudioSource>().PlayOneShot(soundClipIn2);
					((m1911GameCtrl)game).moveAttachingProgress(8);
				}
			}
			else if (state == State.attached)
			{
				// Dragging a latched magazine toward -z releases it once it has left the seated
				// point.
				if (getLocalMoveDirection().z < 0f && transform.position != attachedBounds.transform.GetChild(0).transform.position)
				{
					AttachMove();
					magazineCatchObj.PushOnce();
					GetComponent<AudioSource>().PlayOneShot(soundClipOut1);
				}
			}
		}

		public override void onTouchUp()
		{
			base.onTouchUp();
			if (state != State.detached)
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}

		public override void onUpdate()
		{
			base.onUpdate();

			if (touchedDown)
			{
				if (state == State.detached)
					freeMove(fromAngle);
				else
					deltaMove(toAngle);
			}

			CheckState();
		}
	}
}
