/*
 * Runs a state machine for a part that the user drags and rotates off and onto the assembly, and
 * that also moves during firing. onUpdate chooses the movement mode for each state, then calls
 * CheckState. CheckState changes state from drag direction, positions against several bounds, and
 * the rounded y angle. Along the way it drives BulletEmmiterObj, KurokObj, PredohranitelObj and
 * ZatvorObj. Fire sets isFireBack, which makes onUpdate push the part back until it reaches
 * attachedReloadBounds.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class ZatvornayaRama : DetailController {
		
		/// <summary>
		/// Going toward detached, the states run attached, attached_blocked, attached_reload,
		/// preattached_rotate, preattached_move, predetached, then detached. Attaching goes back
		/// the same way.
		/// </summary>
		public enum State { detached, predetached, preattached_move, preattached_rotate, attached_reload, attached_blocked, attached };
		
		public GameObject detachedBounds;
		public GameObject preattachedBounds;
		public GameObject attachedReloadBounds;
		public GameObject attachedBlockedBounds;
		
		public Predohranitel PredohranitelObj;
		public BulletEmmiter BulletEmmiterObj;
		public Kurok KurokObj;
		public Zatvor ZatvorObj;
		public Prujina PrujinaObj;
		public Gaztube GaztubeObj;
		public Magazin MagazinObj;

		public Transform BulletPos;
		public Transform BulletOutOfMagazinPos;
		public Transform BulletEmmitPos;
		public Transform ReleaseGazTubePos;
		
		/// <summary>
		/// Set by Fire. It is cleared on touch down, when the part reaches attachedReloadBounds, or
		/// when the part is pushed forward at the blocked position while Gaztube is detached.
		/// </summary>
		public bool isFireBack;
		
		public State state = State.attached;

		public AudioClip soundConnect;
		public AudioClip soundReload1;
		public AudioClip soundReload2;
		public AudioClip soundRemove;
		public AudioClip soundPreattach;
		
		public override void onStart () {
			base.onStart ();
		}
		
		public override void onAllDetach () {
			Detach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			base.onAllDetach ();
		}
		
		public override void onAllAttach () {
			Attach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			base.onAllAttach ();
		}
		
		public void Detach () {
			state = State.detached;
			moveBoundsObj = detachedBounds;
			game.moveDetachingProgress (7);
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0.2f;
		}
		public void PreDetach () {
			state = State.predetached;
			moveBoundsObj = preattachedBounds;
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0.2f;
		}
		public void PreAttachMove () {
			state = State.preattached_move;
			moveBoundsObj = preattachedBounds;
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0.2f;
		}
		public void PreAttachRotate () {
			state = State.preattached_rotate;
			moveBoundsObj = preattachedBounds;
			// fix invalid position on release
			gameObject.transform.position = attachedReloadBounds.transform.position;
			// for proper rotate
			if (PredohranitelObj.state == Predohranitel.State.hold) {
				PredohranitelObj.Multi ();
			}
			// Unloading happens on every entry into the rotate state.
			BulletEmmiterObj.Unload ();
			if (ZatvorObj.state != Zatvor.State.attached) {
				if (KurokObj.state != Kurok.State.onVzvod) {
					KurokObj.Release ();
				}
			}
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0;
		}
		/// <summary>
		/// Moving back into reload calls KurokObj.Vzvod when ZatvorObj is attached. Otherwise it
		/// calls KurokObj.RamaMove, unless Kurok is already onVzvod.
		/// </summary>
		public void AttachReload () {
			state = State.attached_reload;
			moveBoundsObj = attachedReloadBounds;
			if (ZatvorObj.state == Zatvor.State.attached) {
				KurokObj.Vzvod ();
			} else {
				if (KurokObj.state != Kurok.State.onVzvod) {
					KurokObj.RamaMove ();
				}
			}
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0;
		}
		public void AttachBlock () {
			state = State.attached_blocked;
			moveBoundsObj = attachedBlockedBounds;
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0;
			game.moveAttachingProgress (3);
		}
		/// <summary>
		/// Snaps to the first child of attachedBlockedBounds. Unlike AttachBlock, it reports no
		/// progress.
		/// </summary>
		public void Attach () {
			state = State.attached;
			moveBoundsObj = attachedBlockedBounds;
			gameObject.transform.localEulerAngles = toAngle;
			gameObject.transform.position = attachedBlockedBounds.transform.GetChild (0).transform.position;
			gameObject.GetComponents<CapsuleCollider> () [0].radius = 0;
		}
		
		/// <summary>
		/// A round fires only if all of these hold: the part is attached, the emitter holds it at
		/// zatvor, ZatvorObj is attached, and the round has not fired yet.
		/// </summary>
		public void Fire () {
			if (state == State.attached) {
				if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor) {
					if (ZatvorObj.state == Zatvor.State.attached) {
						if (!BulletEmmiterObj.isBulletFired ()) {
							BulletEmmiterObj.Fire ();
							if (state == State.attached) {
								isFireBack = true;
							}
						}
					}
				}
			}
		}
		
		private void CheckState () {
			// Passes true every frame while this part is not detached and ZatvorObj is attached,
			// and false otherwise.
			ZatvorObj.unsetTouchingLayer (state != State.detached && ZatvorObj.state == Zatvor.State.attached);
			// Any +x drag off the seated point unseats the part into the blocked state.
			if (state == State.attached && getLocalMoveDirection ().x > 0 && attachedBlockedBounds.transform.GetChild (0).transform.position != gameObject.transform.position) {
				AttachBlock ();
			} else if (state == State.attached_blocked) {
				if (BulletEmmiterObj.state == BulletEmmiter.State.magazin) {
					// A round waiting in the magazine moves to zatvor once BulletPos lies on the
					// negative local x side of BulletOutOfMagazinPos.
					if (getLocalRelativePosition (BulletPos.position, BulletOutOfMagazinPos.position).x < 0) {
						BulletEmmiterObj.OnZatvor ();
					}
				}
				if (attachedBlockedBounds.transform.GetChild (0).transform.position == gameObject.transform.position) {
					Attach ();
					GetComponent<AudioSource> ().PlayOneShot (soundReload2);
				}
				if (gameObject.transform.position == attachedBlockedBounds.transform.position) {
					if (getLocalMoveDirection ().x > 0.0f) {
						if (PredohranitelObj.state != Predohranitel.State.hold) {
							// If a fire-back is pending and Gaztube is not attached, the push only
							// clears isFireBack and the part stays blocked. Otherwise it enters
							// reload, provided Predohranitel is not at hold.
							if (GaztubeObj.state != Gaztube.State.attached && isFireBack) {
								isFireBack = false;
							} else {
								AttachReload ();
								GetComponent<AudioSource> ().PlayOneShot (soundReload1);
							}
						}
					}
				}
			} else if (state == State.attached_reload) {
				if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor) {
					// emmiter
					if (getLocalRelativePosition (BulletPos.position, BulletEmmitPos.position).x > 0) {
						BulletEmmiterObj.Emmit ();
					}
				}
				if (BulletEmmiterObj.state == BulletEmmiter.State.emmited && ZatvorObj.state == Zatvor.State.attached) {
					if (getLocalRelativePosition (BulletPos.position, BulletOutOfMagazinPos.position).x > 0) {
						// After ejection, with ZatvorObj attached, the next round is taken only
						// from an attached magazine whose ammo_size is above 0.
						if (MagazinObj.state == Magazin.State.attached && MagazinObj.ammo_size > 0) {
							BulletEmmiterObj.OnMagazin ();
						}
					}
				}
				if (gameObject.transform.position == attachedBlockedBounds.transform.position) {
					if (getLocalMoveDirection ().x < 0.0f) {
						AttachBlock ();
					}
				}
				if (getLocalMoveDirection ().x > 0.0f) {
					if (getLocalMoveDirection ().z > 0.0f) {
						// Rotating out of reload needs Prujina detached and the part exactly at
						// attachedReloadBounds, with a drag in both +x and +z.
						if (PrujinaObj.state == Prujina.State.detached) {
							if (attachedReloadBounds.transform.position == gameObject.transform.position) {
								PreAttachRotate ();
							}
						}
					}
				}
			} else if (state == State.preattached_rotate) {
				if (getLocalMoveDirection ().x < 0.0f) {
					if (getLocalMoveDirection ().z < 0.0f) {
						// Rounding allows small angle errors. For example, 179.6 rounds to 180 and
						// matches a toAngle.y of 180, while 179.4 rounds to 179 and does not.
						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == toAngle.y) {
							AttachReload ();
							GetComponent<AudioSource> ().PlayOneShot (soundConnect);
						}
					}
				}
				if (getLocalMoveDirection ().x > 0.0f) {
					if (getLocalMoveDirection ().z > 0.0f) {
						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
							PreAttachMove ();
							GetComponent<AudioSource> ().PlayOneShot (soundRemove);
						}
					}
				}
			} else if (state == State.preattached_move) {
				// Crossing ReleaseGazTubePos in +x moves to predetached, and crossing back in -x
				// returns to preattached_move.
				if (getLocalRelativePosition (transform.position, ReleaseGazTubePos.position).x > 0.0f) {
					PreDetach ();
				}
				if (getLocalMoveDirection ().x < 0.0f) {
					if (getLocalMoveDirection ().z < 0.0f) {
						if (attachedReloadBounds.transform.position == gameObject.transform.position) {
							PreAttachRotate ();
						}
					}
				}
			} else if (state == State.predetached) {
				if (getLocalRelativePosition (transform.position, ReleaseGazTubePos.position).x < 0.0f) {
					PreAttachMove ();
				}
				if (getLocalMoveDirection ().x > 0.0f) {
					if (preattachedBounds.transform.position == gameObject.transform.position) {
						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == fromAngle.y) {
							Detach ();
						}
					}
				}
				// Releasing the part anywhere beyond preattachedBounds in +x detaches it even
				// without the angle check above.
				if (!touchedDown) {
					if (getLocalRelativePosition (transform.position, preattachedBounds.transform.position).x > 0.0f) {
						Detach ();
					}
				}
			} else if (state == State.detached) {
				if (getLocalMoveDirection ().x < 0.0f) {
					if (this.isPointCollidesFromCamera (preattachedBounds.GetComponent<Collider> (), this.gameObject.transform.position)) {
						// Re-entry from detached requires the toAngle y angle, while the final
						// detach from predetached requires fromAngle.
						if (Mathf.Round (gameObject.transform.localEulerAngles.y) == toAngle.y) {
							PreDetach ();
							GetComponent<AudioSource> ().PlayOneShot (soundPreattach);
						}
					}
				}
			}
			if (state == State.detached) {
				if (ZatvorObj.state != Zatvor.State.detached) {
					// A detached part that still carries ZatvorObj drops it when shaken.
					if (game.mtCtrl.isShaking (gameObject)) {				
						ZatvorObj.DetachByShaking ();
					}
				}
			}
		}
		
		public override void onTouchDown (Vector3 touch_position, Vector3 pivot_point, int touchIndex) {
			base.onTouchDown (touch_position, pivot_point, touchIndex);
			// Grabbing the part cancels any pending fire-back motion.
			isFireBack = false;
		}
		
		public override void onTouchUp () {
			base.onTouchUp ();
			if (state == State.attached_reload || state == State.attached_blocked || state == State.attached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			} else if (state == State.preattached_move || state == State.preattached_rotate) {
				PreDetach ();
				gameObject.transform.localEulerAngles = fromAngle;
				gameObject.transform.position = ReleaseGazTubePos.position;
			}
		}
		
		public override void onUpdate () {
			base.onUpdate ();
			if (touchedDown) {
				if (state == State.detached) {
					freeMove (toAngle);
				} else if (state == State.preattached_move || state == State.predetached) {
					deltaMove (fromAngle);
				} else if (state == State.preattached_rotate) {
					Rotate ();
				} else {
					deltaMove (toAngle);
				}
			} else {
				if (state == State.attached_reload || state == State.attached_blocked) {
					if (!isFireBack && PrujinaObj.state == Prujina.State.attached) {
						// Return spring, active only with Prujina attached and no fire-back. It is
						// scaled by 25 per second and game.TimeScale, so a 0.02 s frame at
						// TimeScale 1 passes a vector 0.5 long.
						springMove (- base.transform.parent.right * Time.deltaTime * 25f * game.TimeScale, toAngle);
					}
				}
				if (isFireBack) {
					if (state == State.attached || state == State.attached_reload || state == State.attached_blocked) {
						// Fire-back pushes the opposite way at 30 per second. The motion ends once
						// the part lands exactly on attachedReloadBounds.
						springMove (base.transform.parent.right * Time.deltaTime * 30f * game.TimeScale, toAngle);
						if (gameObject.transform.position == attachedReloadBounds.transform.position) {
							isFireBack = false;
						}
					}
				}
			}
			CheckState ();
		}
	}
}
