/*
 * Plays the Glock 17 tutorial animations. For each detaching or attaching step it shows that
 * step's localized text, enables the objects the clip uses and queues the clip on this object's
 * Animation component. Detaching has clips for steps 0 to 4 and attaching for steps 0 to 3; other
 * steps only set the text.
 */
using UnityEngine;

namespace Assets.Scripts
{ 
	public class Glock17TutorAnimCtrl : TutorialAnimationController {
		public GameObject slideObj;
		public GameObject slideLockObj;
		public GameObject magazineObj;
		public GameObject triggerObj;
		public GameObject barrelObj;
		public GameObject recoilObj;
		public GameObject recoilSpringEnd;
		public Transform recoilSpringEndPoint;

		public override void onStart(){
			// The six objects are listed before base.onStart, so the list is already filled when
			// the base class starts.
			details.Add (slideObj);
			details.Add (slideLockObj);
			details.Add (magazineObj);
			details.Add (triggerObj);
			details.Add (barrelObj);
			details.Add (recoilObj);
			base.onStart ();
		}

		public override void setDetachingStepAnimation(int step){
			base.setDetachingStepAnimation (step);
			// The text array is indexed by the raw step number, so it needs an entry for every
			// step that is called.
			game.guiCtrl.setTutorString (i18nController.Glock17_Tutor_dis[step]);
			if (step == 0) {
				magazineObj.SetActive (true);
				// PlayQueued starts the clip after the clips already playing have finished, so
				// steps called in a row play in order.
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_dis_mag");
			}
			if (step == 1) {
				slideObj.SetActive (true);
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_dis_check");
			}
			if (step == 2) {
				barrelObj.SetActive (true);
				recoilObj.SetActive (true);
				slideObj.SetActive (true);
				slideLockObj.SetActive (true);
				triggerObj.SetActive (true);
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_dis_slide");
			}
			if (step == 3) {
				slideObj.SetActive (true);
				barrelObj.SetActive (true);
				recoilObj.SetActive (true);
				// The spring end is moved to its start point before the recoil clip is queued, so
				// that clip always begins from the same place.
				recoilSpringEnd.transform.position = recoilSpringEndPoint.position;
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_dis_recoil");
			}
			if (step == 4) {
				slideObj.SetActive (true);
				barrelObj.SetActive (true);
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_dis_barrel");
			}
		}

		public override void setAttachingStepAnimation(int step){
			base.setAttachingStepAnimation (step);
			game.guiCtrl.setTutorString (i18nController.Glock17_Tutor_ass[step]);	
			if (step == 0) {
				slideObj.SetActive (true);
				barrelObj.SetActive (true);
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_ass_barrel");
			}
			if (step == 1) {
				slideObj.SetActive (true);
				barrelObj.SetActive (true);
				recoilObj.SetActive (true);
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_ass_recoil");
			}
			if (step == 2) {
				slideObj.SetActive (true);
				barrelObj.SetActive (true);
				recoilObj.SetActive (true);
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_ass_slide");
			}
			if (step == 3) {
				magazineObj.SetActive (true);
				gameObject.GetComponent<Animation> ().PlayQueued ("glock17_ass_mag");
			}
		}
	} 
}
