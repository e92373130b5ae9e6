/*
 * Runs the hammer as a four-state machine: auto sear, back sear, front sear and release, each with
 * its own target angle. Each onUpdate records the angle, lets the slide push the hammer and
 * spring-rotates it toward fromAngle, slowly while the slower brakes it. CheckState then changes
 * state from angle thresholds and from the isCocked answers of the sears and trigger. A shot fires
 * when an armed hammer in release falls back near releaseAngle. The influence-percent methods turn
 * the hammer angle into 0..1 factors that the back sear, trigger, slower and slower block use to
 * place themselves.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_hammer : DetailController
    {
        public enum State
        {
            onAutoSear,
            onBackSear,
            onFrontSear,
            onRelease
        }

        public GameObject objSlidePusherPoint;

        public State state = State.onRelease;

		Vector3 currentAngle;
		Vector3 previousAngle;

		public Vector3 autoSearAngle;
		public Vector3 backSearAngle;
		public Vector3 frontSearAngle;
		public Vector3 releaseAngle;

		Vector3 stateAngle;

		/// <summary>
		/// Armed by OnFrontSear and onAllDetach, and cleared by Fire, so one cocking gives one
		/// shot.
		/// </summary>
		bool onFire;

		/// <summary>
		/// Previous Y minus current Y. A negative value means the angle grew since the last frame.
		/// </summary>
		float getAngleChangeSpeed() {
			return previousAngle.y - currentAngle.y;
		}
			
		public AudioClip soundFire;
		public AudioClip soundOnAutoSear;

		/// <summary>
		/// Set when the hammer reaches the front sear, so the next OnAutoSear plays soundOnAutoSear
		/// once.
		/// </summary>
		bool isReloadSound;

		public override void onStart ()
		{
			base.onStart ();
			previousAngle = currentAngle = Vector3.zero;
		}

		public override void onAllDetach ()
		{
			base.onAllDetach ();
			previousAngle = currentAngle = Vector3.zero;
			onFire = true;

			// Once fully detached, the hammer starts resting on the auto sear with a shot armed.
			fromAngle = autoSearAngle;
			transform.localEulerAngles = autoSearAngle;
			OnAutoSear ();
		}

		public override void onAllAttach ()
		{
			base.onAllAttach ();
			previousAngle = currentAngle = Vector3.zero;

			onFire = false;
			OnRelease ();
			fromAngle = releaseAngle;
			transform.localEulerAngles = fromAngle;
		}


		void Fire() {
			GetComponent<AudioSource>().PlayOneShot (soundFire);
			onFire = false;
			pp19GameCtrl.instance.pp19SliderObj.Fire ();
		}

		public void OnAutoSear () {
			state = State.onAutoSear;
			stateAngle = autoSearAngle;
			if (isReloadSound) {
				GetComponent<AudioSource> ().PlayOneShot (soundOnAutoSear);
				isReloadSound = false;
			}
		}
		public void OnBackSear () {
			state = State.onBackSear;
			stateAngle = backSearAngle;
		}
		public void OnFrontSear () {
			state = State.onFrontSear;
			stateAngle = frontSearAngle;
			onFire = true;
			isReloadSound = true;
		}
		public void OnRelease () {
			state = State.onRelease;
			stateAngle = releaseAngle;
		}

		public void rotateBySlide() {
			if (pp19GameCtrl.instance.pp19SliderObj.canInteractWithUSM ()) {
				// Adds the pusher's angle from the parent's forward axis to releaseAngle. Example:
				// release 40 and pusher at 30 degrees gives 70, then clamped between the current
				// state angle and toAngle, so the slide never pushes the hammer below its sear.
				fromAngle.y = releaseAngle.y + Vector3.Angle (objSlidePusherPoint.transform.position - transform.position, transform.parent.forward);
				fromAngle.y = Mathf.Clamp (fromAngle.y, stateAngle.y, toAngle.y);
				// Follows the slide only when above the state angle and while the angle is rising.
				if (stateAngle.y < transform.localEulerAngles.y && getAngleChangeSpeed () < 0) {
					SpringRotate (2500f * Time.deltaTime, fromAngle);
				}
				CheckState ();
			}
		}

		void CheckState() {
			if (state == State.onRelease) {
				if (onFire) {
					// Fires within 1 degree above release. Example: releaseAngle.y 20 fires below
					// 21.
					if (transform.localEulerAngles.y < releaseAngle.y + 1) {
						Fire ();
					}
				}
				if (transform.localEulerAngles.y > frontSearAngle.y) {
					OnFrontSear ();
				}
			}
			if (state == State.onFrontSear) {
                // The back sear catches the hammer only in single-fire mode.
                if (Assets.Scripts.ak74_USM.instance.ak74SelectorObj.state == ak74_selector.State.single) {
						if (transform.localEulerAngles.y > backSearAngle.y) {
							OnBackSear ();
						}
				}
				if (transform.localEulerAngles.y > autoSearAngle.y) {
					OnAutoSear ();
				}
				// Rounded angles must match exactly. A hammer resting on the front sear is
				// released once the trigger no longer holds it, and detaching progress moves by 2.
				if (Mathf.Round(transform.localEulerAngles.y) == Mathf.Round(frontSearAngle.y) && !Assets.Scripts.ak74_USM.instance.ak74TriggerObj.isCocked()) {
					OnRelease ();
					game.moveDetachingProgress (2);
				}
			}
			if (state == State.onBackSear) {
				if (transform.localEulerAngles.y > autoSearAngle.y) {
					OnAutoSear ();
				}
				// Within 0.5 degrees of the back sear and no longer held by it, the hammer drops
				// to the front sear.
				if (Mathf.Abs(transform.localEulerAngles.y - backSearAngle.y) < 0.5f && !Assets.Scripts.ak74_USM.instance.ak74BackSearObj.isCocked()) {
					OnFrontSear ();
				}
			}
			if (state == State.onAutoSear && !Assets.Scripts.ak74_USM.instance.ak74AutoSearObj.isCocked()) {
				OnBackSear ();
			}
		}

		public override void onUpdate ()
		{
			// Stores the old angle before rotateBySlide, so getAngleChangeSpeed measures the last
			// frame's change.
			previousAngle = currentAngle;
			currentAngle = transform.localEulerAngles;
			rotateBySlide ();
            // While the slower brakes it, the hammer turns at 250 instead of 2500 per second, ten
            // times slower.
            if (Assets.Scripts.ak74_USM.instance.ak74SlowerBlockObj.slowerObj.isSlowingHammer ()) {
				SpringRotate (250f * Time.deltaTime * game.TimeScale, fromAngle);
			} else {
				SpringRotate (2500f * Time.deltaTime * game.TimeScale, fromAngle);
			}
			CheckState ();

            // The auto sear updates only after the hammer's state has settled this frame.
            Assets.Scripts.ak74_USM.instance.ak74AutoSearObj.onUpdate1 ();
		}

        public float getBackSearInfluencePercent()
        {
            // Rises linearly inside 76..86. Example: 81 gives 0.5. At 76, at 86 or outside that
            // range it gives 0.
            if (transform.localEulerAngles.y <= 76 || transform.localEulerAngles.y >= 86)
            {
                return 0;
            }
            return (transform.localEulerAngles.y - 76) / 10;
        }

        public float getFrontSearInfluencePercent()
        {
            // Rises inside 55..75. Example: 65 gives 0.5. The ends and outside give 0.
            if (transform.localEulerAngles.y <= 55 || transform.localEulerAngles.y >= 75)
            {
                return 0;
            }
            return (transform.localEulerAngles.y - 55) / 20;
        }
        public float getSlowerBlockInfluencePercent()
        {
            // With the slower on, 71..81 falls from 1 to 0, e.g. 76 gives 0.5. Otherwise the value
            // rises over 71..75 (73 gives 0.5) and falls over 75..81 (78 gives 0.5).
            if (Assets.Scripts.ak74_USM.instance.ak74SlowerBlockObj.slowerObj.isOn)
            {
                if (transform.localEulerAngles.y >= 71)
                {
                    if (transform.localEulerAngles.y <= 81)
                    {
                        return (81f - transform.localEulerAngles.y) / 10f;
                    }
                }
            }
            if (transform.localEulerAngles.y <= 75)
            {
                if (transform.localEulerAngles.y >= 71)
                {
                    return (transform.localEulerAngles.y - 71) / (75-71);
                }
            }
            if (transform.localEulerAngles.y > 75)
            {
                if (transform.localEulerAngles.y <= 81)
                {
                    return (81 - transform.localEulerAngles.y) / (81-75);
                }
            }
            return 0;
        }
        public float getSlowerInfluencePercent()
        {
            // Also switches the slower: off at or below 71, on at or above 81, unchanged between.
            // In between it returns (81 - y) / 10 only while the slower is on, e.g. 76 gives 0.5.
            if (transform.localEulerAngles.y <= 71)
            {
                Assets.Scripts.ak74_USM.instance.ak74SlowerBlockObj.slowerObj.isOn = false;
                return 0;
            }
            if (transform.localEulerAngles.y >= 81)
            {
                Assets.Scripts.ak74_USM.instance.ak74SlowerBlockObj.slowerObj.isOn = true;
                return 0;
            }
            if (Assets.Scripts.ak74_USM.instance.ak74SlowerBlockObj.slowerObj.isOn)
            {
                return (81f - transform.localEulerAngles.y) / (81-71);
            }
            return 0;
        }
    }
}
