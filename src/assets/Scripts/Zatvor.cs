/*
 * Drives a part through detached, preattached and attached states as the user drags it. onUpdate
 * moves it and then runs CheckState, which changes state from its position against attachedBounds
 * and its first child. Attaching is possible only while objZatvornayaRama is detached. Each state
 * change reparents the part, toggles its MeshCollider and picks the bounds used for movement.
 * onTouchUp settles a preattached part to whichever end is nearer and sets the Rigidbody to
 * kinematic unless the part is detached.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class Zatvor : DetailController {
		
		public GameObject detachedBounds;
		public GameObject attachedBounds;
		
		public Transform DetachedParent;
		public Transform AttachedParent;
		
		public ZatvornayaRama objZatvornayaRama;

		public AudioClip soundAttach;
		public AudioClip soundConnect;
		public AudioClip soundDetach;

		/// <summary>
		/// Preattached means the part is parented and bounded as attached but not seated at the
		/// first child of attachedBounds.
		/// </summary>
		public enum State { detached, preattached, attached };
		public State state = State.attached;
		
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
		
		/// <summary>
		/// Placing the part at attachedBounds first starts the fall from the entry point instead of
		/// the seated point. Making it non-kinematic lets physics take over.
		/// </summary>
		public void DetachByShaking () {
			gameObject.transform.position = attachedBounds.transform.position;
			Detach ();	
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<AudioSource> ().PlayOneShot (soundDetach);
		}
		
		public void Detach () {
			state = State.detached;
			moveBoundsObj = detachedBounds;
			// Reparenting to DetachedParent lets the part move independently of the assembly.
			// Attach and Preattach move it under AttachedParent.
			gameObject.transform.parent = DetachedParent;
			gameObject.GetComponent<MeshCollider> ().enabled = true;
			game.moveDetachingProgress (8);
		}
		public void Preattach () {
			state = State.preattached;
			moveBoundsObj = attachedBounds;
			gameObject.transform.parent = AttachedParent;
			gameObject.GetComponent<MeshCollider> ().enabled = false;
		}
		public void Attach () {
			state = State.attached;
			moveBoundsObj = attachedBounds;
			gameObject.transform.parent = AttachedParent;
			gameObject.transform.localEulerAngles = toAngle;
			// Attach snaps the part to the seated point, so calls from onTouchUp and onAllAttach
			// always end exactly there.
			gameObject.transform.position = attachedBounds.transform.GetChild (0).transform.position;
			gameObject.GetComponent<MeshCollider> ().enabled = false;
			game.moveAttachingProgress (2);
		}
		
		private void CheckState () {
			if (state == State.attached) {
				if (touchedDown) {
					// Any drag that moves a seated part off the seated point drops it back to
					// preattached.
					if (gameObject.transform.position != attachedBounds.transform.GetChild (0).transform.position) {
						Preattach ();
					}
				}
			}
			if (state == State.preattached) {
				if (gameObject.transform.position == attachedBounds.transform.GetChild (0).transform.position) {
					Attach ();
					GetComponent<AudioSource> ().PlayOneShot (soundAttach);
				}
				// attachedBounds' own position is the entry end. Pulling in -z there detaches the
				// part, while reaching the first child seats it.
				if (gameObject.transform.position == attachedBounds.transform.position) {
					if (getLocalMoveDirection ().z < 0.0f) {
						Detach ();
						GetComponent<AudioSource> ().PlayOneShot (soundDetach);
					}
				}
			}
			if (state == State.detached) {
				if (touchedDown) {
					// The part can only be reconnected while objZatvornayaRama is detached. It
					// must also be touched, lie inside the attachedBounds collider from the
					// camera, and be dragged in +x.
					if (objZatvornayaRama.state == ZatvornayaRama.State.detached) {
						if (isPointCollidesFromCamera (attachedBounds.GetComponent<Collider> (), this.gameObject.transform.position)) {
							if (getLocalMoveDirection ().x > 0.0f) {
								Preattach ();
								GetComponent<AudioSource> ().PlayOneShot (soundConnect);
							}
						}
					}
				}
			}
		}
		
		public override void onTouchUp () {
			base.onTouchUp ();
			if (state == State.preattached) {
				// For example, distance1 = 0.3 to the seated point and distance2 = 0.5 to the
				// entry point gives 0.3 < 0.5, so the part attaches. Equal distances also attach.
				var distance1 = (gameObject.transform.position - attachedBounds.transform.GetChild (0).transform.position).magnitude;
				var distance2 = (gameObject.transform.position - attachedBounds.transform.position).magnitude;
				if (distance1 > distance2) {
					Detach ();
				} else {
					Attach ();
				}
			}
			if (state != State.detached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			} else {
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			}
		}
		
		/// <summary>
		/// Only touched parts are moved here. A released detached part is left to the non-kinematic
		/// Rigidbody set in onTouchUp.
		/// </summary>
		public override void onUpdate () {
			base.onUpdate ();
			if (touchedDown) {
				if (state != State.detached) {
					deltaMove (toAngle);
				} else {
					freeMove (fromAngle);
				}
			}
			CheckState ();
		}
	}
}
