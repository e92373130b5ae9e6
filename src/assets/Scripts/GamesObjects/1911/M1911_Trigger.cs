/*
 * Drives the pistol trigger as a draggable part. Each frame it follows the touch or springs back,
 * bends its two springs to match, then updates a two-state latch. The trigger becomes pushed only
 * at the pushed bounds while moving toward negative local x, with the shared safety at onFire and
 * the sear not on safety. It returns to blocked at the same spot when moving toward positive x.
 * Its movement limits swap between two bounds objects with the state, and a full attach or detach
 * resets it to blocked.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class M1911_Trigger : DetailController
	{
		public enum State
		{
			blocked,
			pushed
		}

		public GameObject BlockedBounds;
		public GameObject PushedBounds;
		public DetailController TriggerGripObj;
		public DetailController TriggerGripSpringBone;
		public DetailController triggerSpringBone;
		public DetailController TriggerSpringBoneLookToPoint;
		public GameObject TriggerGripSpringLookToPoint;
		public GameObject TriggerSpringBoneLookFromPoint;
		public State state;

		private m1911Safety safetyObj;
		private m1911Sear searObj;



		public override void onStart ()
		{
			base.onStart ();
			// Both references are read from the game controller cast to m1911GameCtrl, so the cast
			// throws under any other controller type.
			safetyObj = ((m1911GameCtrl)game).safetyObj;
			searObj = ((m1911GameCtrl)game).searObj;
		}

		public override void onAllDetach(){
			OnBlock ();
			base.onAllDetach ();
		}

		public override void onAllAttach(){
			OnBlock ();
			base.onAllAttach ();
		}

		private void OnBlock(){
			state = State.blocked;
			moveBoundsObj = BlockedBounds;
		}


		private void Pushed ()
		{
			state = State.pushed;
			moveBoundsObj = PushedBounds;

		}



		private void MoveSprings(){
			TriggerGripSpringBone.LookToPointRotate (TriggerGripSpringLookToPoint.transform.position);
			// The look-to point is snapped to the from-point and then clamped by keepInBounds
			// before the spring bone turns toward it, so the bone aims at a point inside its
			// bounds.
			TriggerSpringBoneLookToPoint.transform.position = TriggerSpringBoneLookFromPoint.transform.position;
			TriggerSpringBoneLookToPoint.keepInBounds ();
			triggerSpringBone.LookToPointRotate (TriggerSpringBoneLookToPoint.transform.position);
		}




		void CheckState(){
			if (this.state == State.blocked) {

				// Unity's Vector3 == compares with a small tolerance, so this holds only while the
				// trigger sits on the pushed bounds position.
				if (transform.position == PushedBounds.transform.position) {
					if (getLocalMoveDirection ().x < 0) {
						if(safetyObj.state == m1911Safety.State.onFire && !searObj.isOnSafety()){
							Pushed ();
						}
					}
				}
			}

			if (this.state == State.pushed) {
				// Both checks run in one call, but a state just set to pushed cannot flip back
				// here in the same call: that switch needed x < 0 and this one needs x > 0.
				if (transform.position == PushedBounds.transform.position) {
					if (getLocalMoveDirection ().x > 0) {
						OnBlock ();
					}
				}
			}
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
			if (touchedDown) {
				deltaMove (toAngle);
				// 60 * Time.deltaTime keeps the spring step frame-rate independent; at 60 fps it
				// is about 1 per frame. While held, the grip springs toward fromAngle; on release
				// it springs toward toAngle and the trigger springs back along transform.right.
				TriggerGripObj.SpringRotate (60 * Time.deltaTime, TriggerGripObj.fromAngle);

			} else {
				TriggerGripObj.SpringRotate (60 * Time.deltaTime, TriggerGripObj.toAngle);
				springMove ( transform.right * Time.deltaTime, toAngle);
			}
			MoveSprings ();
			CheckState ();
		}



	}
}
