/*
 * Models the magazin as a part with three states: detached (a free physics body), attached_move
 * (sliding between the predetached and attached bounds) and attached (locked in). Each onUpdate
 * updates the podavatel and moves the magazin with the touch. CheckState then reads the local move
 * direction and the positions of the bounds objects to switch state, play sounds and notify the
 * zashelka and the progress counters. The class also keeps the ammo count, shows that many bullet
 * objects and sets the podavatel according to the round held by the emitter.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
	public class PM_magazin : DetailController {
		public enum State {
			detached, attached_move, attached
        };
		public State state = State.attached;

		public GameObject detachedBounds;
		public GameObject predetachedBounds;
		public GameObject attachedBounds;

		/// <summary>
		/// Upper bound for ammo_size in every setter; redrawBullets indexes bullets up to MAX_AMMO
		/// - 1, so bullets needs at least this many entries.
		/// </summary>
		public int MAX_AMMO = 8;
		public int ammo_size;

		public bool isReloadOnDetach;

		public AudioClip soundClipIn1;
		public AudioClip soundClipIn2;
		public AudioClip soundClipOut1;
		public AudioClip soundClipOut2;

		public AudioClip soundReload;

		public GameObject respawnPoint;
		public GameObject reloadObject;

		protected PM_zaderjka objZaderjka;
		protected PM_zashelka objZashelka;
		protected PM_zatvor objZatvor;
		public PM_podavatel objPodavatel;
		public GameObject[] bullets;
		protected PM_BulletEmmiter BulletEmmiterObj;

		public GameObject ZatvorBulletPusherPoint;

		public override void onStart()
		{
			base.onStart();

			objPodavatel.onStart ();

			// Set to true at start, whatever value it had before.
			isReloadOnDetach = true;

			objZaderjka = ((PMGameController)game).objZaderjka;
			objZashelka = ((PMGameController)game).objZashelka;
			objZatvor = ((PMGameController)game).objZatvor;
			BulletEmmiterObj = ((PMGameController)game).BulletEmmiterObj;
		}

		/// <summary>
		/// A full detach refills to MAX_AMMO, turns physics on and moves the magazin to
		/// respawnPoint.
		/// </summary>
		public override void onAllDetach() {
			this.Detach();

			this.gameObject.GetComponent<Rigidbody>().isKinematic = false;

			reloadBullets (this.MAX_AMMO);

			base.onAllDetach();

			this.transform.localEulerAngles = fromAngle;
			this.transform.position = this.respawnPoint.transform.position;
		}
		public override void onAllAttach() {
			this.Attach();

			this.gameObject.GetComponent<Rigidbody>().isKinematic = true;

			base.onAllAttach();
			checkPodavatelPushed();
		}

		public override void OnCollision(Collision collision) {
			base.OnCollision (collision);

			// Touching reloadObject while not full acts like a full detach: refill and respawn,
			// plus the reload sound.
			if ((this.isReloadOnDetach)
				&& (this.ammo_size < this.MAX_AMMO)
				&& (collision.gameObject == this.reloadObject)
			) {
				this.onAllDetach();
				this.GetComponent<AudioSource>().PlayOneShot(this.soundReload);
			}
		}

		/// <summary>
		/// The clamp keeps ammo_size in 0..MAX_AMMO, so removing a bullet from an empty magazin
		/// leaves 0.
		/// </summary>
		public void removeOneBullet() {
			this.ammo_size--;
			this.ammo_size = Mathf.Clamp(this.ammo_size, 0, this.MAX_AMMO);
			this.redrawBullets();
		}

		public void addOneBullet() {
			this.ammo_size++;
			this.ammo_size = Mathf.Clamp(this.ammo_size, 0, this.MAX_AMMO);
			this.redrawBullets();
		}

		public void reloadBullets(int bulletNumber) {
			this.ammo_size = Mathf.Clamp(bulletNumber, 0, this.MAX_AMMO);
			this.redrawBullets();
		}

		protected void redrawBullets() {
			// Every bullet is hidden first, so entries beyond MAX_AMMO stay hidden; then the first
			// ammo_size entries are shown. For example, 3 of 8 shows bullets[0] to bullets[2].
			foreach (GameObject bul in bullets) {
				bul.SetActive (false);
			}
			for (int i = 0; i < this.MAX_AMMO; i++) {
				bullets[i].SetActive(i < this.ammo_size);
			}
		}

		public void Detach() {
			this.state = State.detached;
			moveBoundsObj = detachedBounds;

			// Only the first Collider on the object is toggled, here and in AttachMove, Push and
			// Attach.
			this.gameObject.GetComponents<Collider> () [0].enabled = true;
		}

		public void AttachMove() {
			this.state = State.attached_move;
			moveBoundsObj = predetachedBounds;

			// If the emitter's round is still in its magazin position when the magazin starts to
			// slide out, the round is unloaded and counted back in.
			if (this.BulletEmmiterObj.state == BulletEmmiter.State.magazin) {
				this.BulletEmmiterObj.Unload ();
				this.addOneBullet ();
			}

			objZaderjka.setUpZaderjka ();
			this.gameObject.GetComponents<Collider> () [0].enabled = true;
		}

		public void Push() {
			if (state == State.attached) {
				AttachMove ();

				// Push starts removal by entering attached_move and snapping the magazin to
				// attachedBounds.
				this.transform.position = attachedBounds.transform.position;
				this.gameObject.GetComponents<Collider> () [0].enabled = true;
			}
		}

		public virtual void Attach() {
			this.state = State.attached;
			moveBoundsObj = attachedBounds;
			// Snaps into place at the first child of attachedBounds; the collider stays disabled
			// while attached.
			this.gameObject.transform.localEulerAngles = this.toAngle;
				
			this.gameObject.transform.position =
				this.attachedBounds.transform.GetChild (0).transform.position;

			objZaderjka.setUpZaderjka ();
			// onTouchUp ends the drag at once, and since the state is no longer detached, it also
			// makes the body kinematic.
			this.onTouchUp ();

			gameObject.GetComponents<Collider> () [0].enabled = false;
      ((PMGameController)game).moveAttachingProgress(4);
		}
		protected void CheckState() {
			// detached becomes attached_move only when the drag moves forward in local z and the
			// position lies inside predetachedBounds as seen from the camera.
			if ((this.state == PM_magazin.State.detached)
				&& (this.getLocalMoveDirection().z > 0)
				&& (this.isPointCollidesFromCamera(this.predetachedBounds.GetComponent<Collider>(), this.gameObject.transform.position))
			) {
				AttachMove ();
				this.GetComponent<AudioSource>().PlayOneShot(this.soundClipIn1);
			} else if (this.state == PM_magazin.State.attached_move) {
				// In attached_move, the transition depends on an exact match of positions: at
				// predetachedBounds while moving back it detaches, at attachedBounds while moving
				// forward it attaches.
				if ((this.getLocalMoveDirection ().z < 0) && (this.predetachedBounds.transform.position == this.gameObject.transform.position)) {
					this.Detach ();
					this.GetComponent<AudioSource>().PlayOneShot(this.soundClipOut2);
          ((PMGameController)game).moveDetachingProgress(1);
				} else if ((this.getLocalMoveDirection ().z > 0) && (this.attachedBounds.transform.position == this.gameObject.transform.position)) {
					this.Attach ();
					this.objZashelka.PushOnce ();
					this.GetComponent<AudioSource>().PlayOneShot(this.soundClipIn2);
					this.checkPodavatelPushed ();
				}
			} else if (this.state == PM_magazin.State.attached) {
				// Pulling back while attached starts removal once the first child is no longer at
				// attachedBounds.
				if ((this.getLocalMoveDirection ().z < 0) && (this.attachedBounds.transform.position != this.gameObject.transform.GetChild (0).transform.position)) {
					this.AttachMove ();
					this.objZashelka.PushOnce ();
					this.checkPodavatelPushed ();
					this.GetComponent<AudioSource>().PlayOneShot(this.soundClipOut1);
				}
			}

			// An empty attached magazin leaves the podavatel to the zaderjka; otherwise the
			// podavatel follows the bullet count.
			if ((this.ammo_size == 0) && (this.state == PM_magazin.State.attached)) {
				this.objPodavatel.moveByZaderjka();
			} else {
				this.objPodavatel.moveByBullets(this.ammo_size);
			}
		}

		public override void onTouchUp () {
			base.onTouchUp ();

			if (this.state != PM_magazin.State.detached) {
				this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
		}
		/// <summary>
		/// With the zatvor and the magazin both attached, the podavatel is pushed down when the
		/// emitter's round is in the magazin or when the magazin's bullet point is not ahead of
		/// ZatvorBulletPusherPoint in local x, and pushed up otherwise. In every other case it is
		/// pushed up.
		/// </summary>
		public void checkPodavatelPushed() {
			if ((this.objZatvor.state == PM_zatvor.State.attached)
				&& (this.state == State.attached)
				&& (this.BulletEmmiterObj.state != BulletEmmiter.State.magazin)
				&& (this.getLocalRelativePosition(this.BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position, this.ZatvorBulletPusherPoint.transform.position).x > 0)
			) {
				this.objPodavatel.PushUp ();
			} else if ((this.objZatvor.state == PM_zatvor.State.attached)
				&& (this.state == State.attached)
				&& (this.BulletEmmiterObj.state == BulletEmmiter.State.magazin)
				&& (this.getLocalRelativePosition(this.BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position, this.ZatvorBulletPusherPoint.transform.position).x > 0)
			) {
				this.objPodavatel.PushDown ();
			} else if ((this.objZatvor.state == PM_zatvor.State.attached)
				&& (this.state == State.attached)
				&& (this.getLocalRelativePosition(this.BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position, this.ZatvorBulletPusherPoint.transform.position).x <= 0)
			) {
				this.objPodavatel.PushDown ();
			} else {
				this.objPodavatel.PushUp ();
			}
		}

		public override void onUpdate() {
			base.onUpdate ();

			this.objPodavatel.onUpdate ();

			if(this.touchedDown) {
				// A detached magazin moves freely with fromAngle; in the attached states it uses
				// deltaMove with toAngle.
				if(this.state == PM_magazin.State.detached) {
					this.freeMove(fromAngle);
				} else {
					this.deltaMove(toAngle);
				}
			}

			this.CheckState ();
		}
	}
}
