/*
 * Moves the barrel through four states, working together with the barrel link, the slide and the
 * frame. In attached_move the barrel follows the link each frame; in attached_unmove it rides on
 * the slide at the attached position. In predetached it is held in the pre-attach bounds with its
 * collider off, and in detached it can be dragged freely and falls under physics on release.
 * CheckState runs at the end of every onUpdate and switches state from the barrel's position, its
 * local drag direction and the states of the slide and recoil guide. Some switches play a sound or
 * report tutorial progress.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m1911Barrel : DetailController
	{
		public enum State
		{
			detached,
			predetached,
			attached_unmove,
			attached_move
		}

		public GameObject AttachedBounds;
		public GameObject PreAttachBounds;
		public GameObject DetachBounds;
		public GameObject BarrelConnectPoint;
		public GameObject attachedLookToPoint;

		public DetailController BarrelLinkObj;
		public DetailController BarrelLinkLookToPoint;
		public GameObject BarrelLinkDisconnectPoint;
		public GameObject BarrelLinkUnmovePoint;
		public GameObject BarrelLinkMovePoint;
		public GameObject BarrelLinkBarrelPoint;
		public GameObject BarrelLinkLookToPointMover;
		private m1911BulletEmmiter BulletEmmiterObj;
		private m1911Slide slideObj;
		private m1911RecoilGuide recoilGuide;

		public State state = State.attached_move;



		public AudioClip soundConnect;
		public AudioClip soundDisconnect;
		public AudioClip soundAttach;
		public AudioClip soundPreDetach;

		public override void onStart ()
		{
			base.onStart ();
			slideObj = ((m1911GameCtrl)game).slideObj;
			BulletEmmiterObj = ((m1911GameCtrl)game).BulletEmmiterObj;
			recoilGuide = ((m1911GameCtrl)game).recoilGuideObj;
		}


		public override void onAllDetach(){
			// The link is parented under the barrel by Detach before the barrel moves to the
			// frame, so the link travels with it. Physics is turned on afterward.
			Detach ();
			PrepareLinkForDisconnect ();
			transform.parent = ((m1911GameCtrl)game).M1911A1_frame.transform;
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			base.onAllDetach ();
		}

		public override void onAllAttach(){
			AttachMove ();
			// OnSlideStopConnect repeats AttachMove, then places the link at its move point and
			// pulls the barrel onto the link.
			OnSlideStopConnect ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			base.onAllAttach ();
		}

		public void PreDetach(){
			state = State.predetached;
			moveBoundsObj = PreAttachBounds;
			transform.parent = slideObj.transform;
			gameObject.GetComponent<MeshCollider> ().enabled = false;

			// Entering predetached also fires the bullet emitter once, if it is still in the
			// zatvor state.
			if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor) {
				BulletEmmiterObj.Emmit ();
			}
		}

		public void Detach(){
			state = State.detached;
			BarrelLinkObj.transform.parent = transform;
			moveBoundsObj = DetachBounds;
			gameObject.GetComponent<MeshCollider> ().enabled = true;
		}

		public void AttachMove(){
			state = State.attached_move;
			moveBoundsObj = AttachedBounds;			
			transform.parent = ((m1911GameCtrl)game).M1911A1_frame.transform;
			BarrelLinkObj.transform.parent = ((m1911GameCtrl)game).M1911A1_frame.transform;
			gameObject.GetComponent<MeshCollider> ().enabled = false;
		}

		public void AttachUnMove(){
			state = State.attached_unmove;
			moveBoundsObj = AttachedBounds;			
			// Unlike AttachMove, this snaps the barrel to the attached bounds position and parents
			// it to the slide, with the link under the barrel, so all three move with the slide.
			transform.position = AttachedBounds.transform.position;
			transform.parent = slideObj.transform;
			BarrelLinkObj.transform.parent = transform;
			gameObject.GetComponent<MeshCollider> ().enabled = false;
		}		

		public void OnSlideDetaching(){
			BarrelLinkObj.transform.position = BarrelLinkUnmovePoint.transform.position;
			BarrelLinkObj.transform.rotation = BarrelLinkUnmovePoint.transform.rotation;
			BarrelLinkObj.transform.parent = transform;
		}

		public void OnSlideStopPreConnect(){
			AttachMove ();
			BarrelLinkObj.transform.position = BarrelLinkMovePoint.transform.position;
			BarrelLinkObj.transform.rotation = BarrelLinkMovePoint.transform.rotation;
			MoveBarrelByBarrelLink ();
		}

		public void OnSlideStopDisconnect(){
			BarrelLinkObj.transform.parent = transform;
			BarrelLinkObj.transform.position = BarrelLinkMovePoint.transform.position;
			BarrelLinkObj.transform.rotation = BarrelLinkMovePoint.transform.rotation;
		}



		public void OnSlideStopConnect(){
			AttachMove ();
			BarrelLinkObj.transform.position = BarrelLinkMovePoint.transform.position;
			BarrelLinkObj.transform.rotation = BarrelLinkMovePoint.transform.rotation;
			MoveBarrelByBarrelLink ();
		}


		private void PrepareLinkForDisconnect(){
			BarrelLinkObj.transform.position = BarrelLinkDisconnectPoint.transform.position;
			BarrelLinkObj.LookToPointRotate (transform.position);
		}

		private void PrepareLinkForConnect(){
			BarrelLinkObj.transform.position = BarrelLinkUnmovePoint.transform.position;
			BarrelLinkObj.LookToPointRotate (transform.position);
		}

		private void MoveBarrelByBarrelLink(){
			// Chooses the link's target. If the mover point lies on the positive x side of the
			// first child of the look-to point's bounds, the look-to point is only clamped into
			// those bounds; otherwise it is pinned to that child. The link then turns toward the
			// target and the barrel is placed at the link's barrel point. The barrel's position
			// therefore comes from the link, not from the touch.
			if (getLocalRelativePosition (BarrelLinkLookToPointMover.transform.position, BarrelLinkLookToPoint.moveBoundsObj.transform.GetChild (0).transform.position).x > 0) {
				BarrelLinkLookToPoint.keepInBounds ();
			} else {
				BarrelLinkLookToPoint.transform.position = BarrelLinkLookToPoint.moveBoundsObj.transform.GetChild (0).transform.position;
			}
			BarrelLinkObj.LookToPointRotate (BarrelLinkLookToPoint.transform.position);
			transform.position = BarrelLinkBarrelPoint.transform.position;
		}
	
		private void CheckState(){
			if (state == State.attached_unmove) {
				// Unlocking needs all of these: the barrel sits on the pre-attach bounds position,
				// the drag heads toward +x and -z, and the recoil guide is already detached.
				if (transform.position == PreAttachBounds.transform.position) {
					if (getLocalMoveDirection ().x > 0) {
						if (getLocalMoveDirection ().z < 0) {
							if (recoilGuide.state == m1911RecoilGuide.State.detached) {
								PreDetach();
								PrepareLinkForDisconnect ();
								GetComponent<AudioSource> ().PlayOneShot (soundPreDetach);
							}
						}
					}
				}
			}

			if (state == State.predetached) {
				if (transform.position == PreAttachBounds.transform.position) {
					// The reverse drag (-x, +z) at the same spot reattaches the barrel. onTouchUp
					// then ends the drag, which snaps the barrel to AttachedBounds and makes it
					// kinematic, and attaching step 1 is reported.
					if (getLocalMoveDirection ().x < 0) {
						if (getLocalMoveDirection ().z > 0) {
							AttachUnMove ();
							PrepareLinkForConnect ();
							GetComponent<AudioSource> ().PlayOneShot (soundAttach);	
							onTouchUp ();
							((m1911GameCtrl)game).moveAttachingProgress(1);
						}
					}
				} 

				// Reaching the first child of PreAttachBounds while dragging toward +x frees the
				// barrel and reports detaching step 9.
				if (transform.position == PreAttachBounds.transform.GetChild (0).transform.position) {
					if (getLocalMoveDirection ().x > 0) {
						Detach ();
						((m1911GameCtrl)game).moveDetachingProgress (9);
						GetComponent<AudioSource> ().PlayOneShot (soundDisconnect);
					}
				}
			}

				
			if (this.state == State.detached) {
				// A loose barrel is caught when its connect point, seen from the camera, falls on
				// that child's collider. It must also be dragged toward -x with the slide already
				// detached.
				if (isPointCollidesFromCamera (PreAttachBounds.transform.GetChild (0).GetComponent<Collider> (), BarrelConnectPoint.transform.position)) {					
					if (getLocalMoveDirection ().x < 0) {
						if (slideObj.state == m1911Slide.State.detached) {
							PreDetach();
							GetComponent<AudioSource> ().PlayOneShot (soundConnect);
						}
					}
				}
			}
		}


		public override void onTouchDown (Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown (touch_position, pivot_point, touchIndex);
			if (state == State.detached) {
				// While dragged, a loose barrel is parented to the slide; on release, onTouchUp
				// returns it to the frame with physics on.
				transform.parent = slideObj.transform;
			}
		}
	
		public override void onTouchUp ()
		{
			base.onTouchUp ();
			if (state == State.detached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				transform.parent = ((m1911GameCtrl)game).M1911A1_frame.transform;
			} else {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			}
			if (state == State.attached_unmove) {
				transform.position = AttachedBounds.transform.position;
			}
		}

		public override void onUpdate ()
		{
			base.onUpdate ();

			if (touchedDown) {	
				if (state == State.detached) {
					freeMove (fromAngle);
				}
				// A detached barrel gets deltaMove after freeMove as well. The step is skipped in
				// attached_move, where the link drives the barrel, and while the slide is
				// attached_without_barrel or attached_stoper.
				if (state != State.attached_move && slideObj.state != m1911Slide.State.attached_without_barrel && slideObj.state != m1911Slide.State.attached_stoper) {
					deltaMove (toAngle);
				}				
			}
			if (state == State.attached_move) {
				MoveBarrelByBarrelLink ();
			}
			// Every state except detached keeps the barrel turned toward attachedLookToPoint.
			if (state != State.detached) {
				LookToPointRotate (attachedLookToPoint.transform.position);
			}
			CheckState ();
		}
	
	}
}
