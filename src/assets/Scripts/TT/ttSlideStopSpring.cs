/*
 * Slide stop spring with two states, opened and closed, switched by dragging it past the middle of
 * its movement bounds. Releasing it makes it spring back toward the end matching its state, but
 * only while the slide stop is detached or in not_pushed_by_mag. Closing it in those slide stop
 * states also reports assembly step 6 to the game.
 */
using UnityEngine;

namespace Assets.Scripts {
	//пружинка фиксатора выстоя затвора 
	public class ttSlideStopSpring : DetailController {
		public enum State {opened=0, closed=1};
		private ttSlideStop slideStopObj;
		public AudioClip soundOpen;
		public AudioClip soundClose;
		/// <summary>
		/// Starts closed; both ttGameCtrl's fully-assembled check and its later assembly steps
		/// require closed.
		/// </summary>
		public State state = State.closed;
		
		public override void onStart() {
			base.onStart ();
			
			// The game is cast to ttGameCtrl, so this part works only under that controller.
			slideStopObj = ((ttGameCtrl)game).slideStopObj;
		}
		
		public override void onAllDetach() {
			base.onAllDetach ();
			
			Open ();
			// A full disassembly leaves the spring opened at 100% of its bounds, and a full
			// assembly leaves it closed at 0%, matching the 0.5 threshold below.
			setInCurrentBoundsPercentPosition(1f);
		}
		public override void onAllAttach() {
			Close ();
			setInCurrentBoundsPercentPosition(0f);
			
			base.onAllAttach ();
		}

		void Close() {
			state = State.closed;
		}
		void Open() {
			state = State.opened;
		}
		
		public override void onUpdate() {
			base.onUpdate();

			if (touchedDown) {
				deltaMove(toAngle);
				
				// Example: a drag reaching 0.6 while closed opens the spring, and falling to 0.4
				// while opened closes it. The state flips whatever the slide stop's state is, but
				// the drag is ended, the sound is played and progress is reported only in the two
				// slide stop states checked.
				if(getInCurrentBoundsPercentPosition()>0.5f && state == State.closed) {
					Open();
				
					if(slideStopObj.state==ttSlideStop.State.detached || slideStopObj.state==ttSlideStop.State.not_pushed_by_mag) {
						onTouchUp();
						
						GetComponent<AudioSource>().PlayOneShot(soundOpen);
					}
				}
				if(getInCurrentBoundsPercentPosition()<=0.5f && state == State.opened) {
					Close();
					
					if(slideStopObj.state==ttSlideStop.State.detached || slideStopObj.state==ttSlideStop.State.not_pushed_by_mag) {
						onTouchUp();					

						GetComponent<AudioSource>().PlayOneShot(soundClose);
						
						((ttGameCtrl)game).moveAttachingProgress(6);
					}
				}

			}
			else if(slideStopObj.state==ttSlideStop.State.detached || slideStopObj.state==ttSlideStop.State.not_pushed_by_mag) {
				// When closed, the spring moves along +right each frame until it sits on the
				// bounds object's own position. When opened, it moves along −right until it
				// reaches the bounds' first child.
				if(state==State.closed && transform.position!=moveBoundsObj.transform.position) {
					springMove(transform.right * Time.deltaTime, toAngle);
				}
				if(state==State.opened && transform.position!=moveBoundsObj.transform.GetChild(0).transform.position) {
					springMove(-transform.right * Time.deltaTime, toAngle);
				}
			}
		}
	}
}
