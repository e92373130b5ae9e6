/*
 * Runs the kurok as a state machine over blocked, otboy, fire, predohr_vzvod and boevoy_vzvod.
 * Each state method sets fromAngle and toAngle. onUpdate then either rotates the part by touch,
 * springs it toward one of those angles, or leaves it for the zatvor to push. After that,
 * CheckState compares the current y angle with the configured angles to step to the next state,
 * and derives two percentages, one of which turns the spring object.
 */
using UnityEngine;
using Assets.Scripts;
using System.Runtime.CompilerServices;

namespace Assets.Scripts
{
	public class PM_kurok : DetailController {
		PM_zatvor objZatvor;
		PM_sheptalo objSheptalo;
		PM_udarnik objUdarnik;
		PM_spusk objSpusk;

		private Vector3 tmpV = Vector3.zero;

		public GameObject objKurokSpring;
		public GameObject objZatvorPusherPoint;
        public GameObject objPushedByZatvorPoint;

		/// <summary>
		/// Local Euler angles; CheckState compares only their y components.
		/// </summary>
		public Vector3 otboyAngle;
		public Vector3 predohrAngle;
		public Vector3 startMoveTiagaAngle;
		public Vector3 boevoyAngle;
		public Vector3 maxAngle;

		public AudioClip soundVzvod;

		/// <summary>
		/// Fraction of the way from startMoveTiagaAngle to maxAngle, kept at 0 until
		/// startMoveTiagaAngle is passed.
		/// </summary>
		public float SamovzvodAnglePercent;
		public float KurokSpringAnglePercent;

		public enum State {
			blocked, // заблокирован
			otboy, // отбивается назад
			fire, // полетел вниз
			predohr_vzvod,
			boevoy_vzvod,
		};

		public State state = State.blocked;

		public override void onStart()
		{
			base.onStart();

			objZatvor = ((PMGameController)game).objZatvor;
			objSheptalo = ((PMGameController)game).objSheptalo;
			objUdarnik = ((PMGameController)game).objUdarnik;
			objSpusk = ((PMGameController)game).objSpusk;
		}

		/// <summary>
		/// On full detach the kurok is set to boevoy_vzvod and snapped there, and the sheptalo is
		/// updated before the base handler runs.
		/// </summary>
		public override void onAllDetach() {
			this.BoevoyVzvod ();
			this.transform.localEulerAngles = boevoyAngle;
			this.objSheptalo.onUpdate();

			base.onAllDetach();
		}

		public override void onAllAttach() {
			this.Block();
			this.transform.localEulerAngles = this.predohrAngle;
			
			base.onAllAttach();
		}

		public void Block() {
			state = State.blocked;

			fromAngle = predohrAngle;
			toAngle = predohrAngle;
			// fromAngle stays at predohrAngle, while toAngle sits one degree beyond it in y.
			toAngle.y = toAngle.y + 1;
		}

		public void Otboy() {
			state = State.otboy;
			
			fromAngle = this.predohrAngle;
			this.toAngle = this.otboyAngle;

			// The udarnik fires only if the zatvor is attached and the kurok is not being held by
			// a touch.
			if ((this.objZatvor.state == PM_zatvor.State.attached) && (!this.touchedDown)) {
				this.objUdarnik.Fire();
			}
		}
		public void Fire() {
			state = State.fire;
			
			this.fromAngle = this.maxAngle;
			this.toAngle = this.otboyAngle;
				
			this.objSpusk.canMoveKurok = false;
		}

		public void PredohrVzvod() {
			state = State.predohr_vzvod;
			
			fromAngle = maxAngle;
			toAngle = predohrAngle;
		}

		public void BoevoyVzvod() {
			state = State.boevoy_vzvod;
			
			fromAngle = maxAngle;
			toAngle = boevoyAngle;
		}

		public void rotateByZatvor() {
			if ((this.state == State.predohr_vzvod) && (this.objZatvor.state == PM_zatvor.State.attached)) {
				// On predohr_vzvod with the zatvor attached, once the pusher point passes the
				// pushed point in local x, the kurok turns to face the pusher point, so the
				// zatvor's movement cocks it.
				if(this.getLocalRelativePosition(this.objZatvorPusherPoint.transform.position, this.objPushedByZatvorPoint.transform.position).x < 0){
					this.transform.rotation = Quaternion.LookRotation (this.objZatvorPusherPoint.transform.position - this.transform.position, transform.parent.up);
                    this.CheckState();
				}
			}
		}

		public void rotateBySpusk(float percent) {
			// Linear map of spusk travel: percent 0 gives predohrAngle.y and 1 gives
			// boevoyAngle.y. For example, with 40 and 20, a percent of 0.5 gives 30. The result is
			// rounded to a whole degree.
			toAngle.y = predohrAngle.y - ((predohrAngle.y - boevoyAngle.y) * percent);

			toAngle.y = Mathf.Round(toAngle.y);
		}

		private void CheckState() {
            if (state == State.fire) {
                // Exact equality after rounding to whole degrees, so the spring must bring the
                // angle within half a degree of the target on some frame.
                if (Mathf.Round(this.transform.localEulerAngles.y) == otboyAngle.y) {
					this.Otboy();
				}

                if (this.objSheptalo.state != PM_sheptalo.State.on_razobshitel) {
                    this.PredohrVzvod ();
                }
			}

			if (state == State.otboy) {
				if(Mathf.Round(this.transform.localEulerAngles.y) == predohrAngle.y) {
					PredohrVzvod();
				}
			}
			if(state == State.predohr_vzvod) {
				// Reaching or passing boevoyAngle.y switches to boevoy_vzvod. soundVzvod plays
				// once, because the state has changed.
				if (Mathf.Round(this.transform.localEulerAngles.y) <= boevoyAngle.y) {
					this.BoevoyVzvod ();
					this.GetComponent<AudioSource>().PlayOneShot(this.soundVzvod);
				}
			}
			// From boevoy_vzvod the kurok falls only when the sheptalo no longer holds it and the
			// zatvor is at its attached-blocked bounds, predetached or detached.
			if ((state == State.boevoy_vzvod) && (!objSheptalo.isOnVzvod())) {
				
				if (
					(objZatvor.moveBoundsObj == objZatvor.attachedBlockedBounds)
					|| (objZatvor.state == PM_zatvor.State.predetached)
					|| (objZatvor.state == PM_zatvor.State.detached)
				) {
					this.Fire();
				}
			}
			if (this.transform.localEulerAngles.y > startMoveTiagaAngle.y) {
				this.SamovzvodAnglePercent = 0;
			} else {
				this.SamovzvodAnglePercent =
					(this.startMoveTiagaAngle.y - this.transform.localEulerAngles.y) 
					/ (this.startMoveTiagaAngle.y - this.maxAngle.y);
			}

			// 0 at predohrAngle and 1 at maxAngle; onUpdate multiplies it by 15 to get the
			// spring's y angle, so 0.4 gives 6 degrees.
			this.KurokSpringAnglePercent = (this.transform.localEulerAngles.y - this.predohrAngle.y) 
				/ (this.maxAngle.y - this.predohrAngle.y);
		}

		public override void onUpdate () {
			base.onUpdate ();

			if(this.touchedDown) {
				this.Rotate();
			} else if(this.state == State.otboy) {
				// In otboy the spring pulls back toward fromAngle, at a speed scaled by the game's
				// TimeScale.
				this.SpringRotate(2500f * Time.deltaTime * ((PMGameController)game).TimeScale, this.fromAngle);
            } else if ((this.objZatvor.state != PM_zatvor.State.attached) || !(this.getLocalRelativePosition(this.objZatvorPusherPoint.transform.position, this.objPushedByZatvorPoint.transform.position).x < 0)) {
                // The spring acts only when the zatvor is not attached or its pusher point is not
                // past the kurok; otherwise the kurok is left where rotateByZatvor puts it. Only
                // the fire state scales the spring speed by TimeScale.
                if (this.state == State.fire) {
                    this.SpringRotate(2500f * Time.deltaTime * ((PMGameController) game).TimeScale, toAngle);
                } else {
                    this.SpringRotate(2500f * Time.deltaTime, toAngle);
                }
			}

			tmpV = this.objKurokSpring.transform.localEulerAngles;
			tmpV.y = this.KurokSpringAnglePercent * 15;
			this.objKurokSpring.transform.localEulerAngles = tmpV;

			this.CheckState ();
		}
	}
}
