/*
 * Drives the tutorial's step-by-step disassembly and assembly clips. For each step it shows that
 * step's tutor text, turns on the parts the step needs and queues one clip on this object's
 * Animation component. Detaching uses steps 0 to 8 and attaching uses steps 0 to 7. The attaching
 * clips run in the reverse order of detaching steps 1 to 8, and nothing on the attaching side
 * matches m1911a1_dis_check.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m1911AnimCtrl : TutorialAnimationController 
	{
		public GameObject slideObj;
		public GameObject barrelObj;
		public GameObject barrelBushingObj;
		public GameObject recoilGuideObj;
		public GameObject recoilPlugObj;
		public GameObject magazineObj;
		public GameObject slideStopObj;

		public override void onStart()
		{
			// The seven parts are added to the inherited details list before base.onStart() is
			// called, so the base start runs with the list already filled.
			details.Add (slideObj);
			details.Add (barrelObj);
			details.Add (barrelBushingObj);
			details.Add (recoilGuideObj);
			details.Add (recoilPlugObj);
			details.Add (magazineObj);
			details.Add (slideStopObj);
			base.onStart ();
		}

		public override void setDetachingStepAnimation(int  step)
		{
			base.setDetachingStepAnimation (step);
			// The step index also selects the text from M1911A1_Tutor_dis. A step past that
			// array's end throws IndexOutOfRangeException before any part or clip is changed. A
			// step inside the array that has no branch below changes only the text.
			this.game.guiCtrl.setTutorString (i18nController.M1911A1_Tutor_dis[step]);
			
			// Each branch only turns objects on, never off, so parts it doesn't name keep whatever
			// active state they already had. PlayQueued waits for the clips already playing on
			// this Animation to finish, so quick step changes line up instead of cutting each
			// other off.
			if (step == 0) {
				magazineObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_mag");
			}
			if (step == 1) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_check");
			}
			if (step == 2) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				barrelBushingObj.SetActive(true);
				recoilPlugObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_plug");
			}
			if (step == 3) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				slideStopObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_stoper");
			}
			
			if (step == 4) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				recoilPlugObj.SetActive(true);
				recoilGuideObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_slide");
			}
			
			if (step == 5) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				recoilGuideObj.SetActive(true);
				recoilPlugObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_recoil");
			}
			
			if (step == 6) {
				slideObj.SetActive(true);
				// The slide stays active, but its renderer is switched off for this step only, so
				// m1911a1_dis_spring plays with the slide hidden. Every other branch here that
				// touches the slide turns its renderer back on.
				slideObj.GetComponent<Renderer>().enabled = false;
				recoilGuideObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_spring");
			}
			
			if (step == 7) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_bush");
			}
			
			if (step == 8) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				barrelObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_dis_barrel");
			}
            
		}
		
		public override void setAttachingStepAnimation(int  step)
		{
			base.setAttachingStepAnimation (step);
			// This uses the same lookup as detaching, but against M1911A1_Tutor_ass, and steps 0
			// to 7 each queue one clip.
			this.game.guiCtrl.setTutorString(i18nController.M1911A1_Tutor_ass[step]);
            
			if (step == 0) {
				
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				barrelObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_barrel");
			}
            
			if (step == 1) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_bush");
			}

			if (step == 2) {
				slideObj.SetActive(true);
				// As in detaching step 6, the slide's renderer is off while m1911a1_ass_spring
				// plays, and step 3 turns it on again.
				slideObj.GetComponent<Renderer>().enabled = false;
				recoilGuideObj.SetActive(true);
				
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_spring");
			}

			if (step == 3) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				recoilGuideObj.SetActive(true);
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_recoil");
			}
			
			if (step == 4) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				recoilGuideObj.SetActive(true);
				recoilPlugObj.SetActive(true);
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_slide");
			}
			
			if (step == 5) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				recoilGuideObj.SetActive(true);
				recoilPlugObj.SetActive(true);
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				slideStopObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_stoper");
			}
			
			if (step == 6) {
				slideObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				recoilGuideObj.SetActive(true);
				recoilPlugObj.SetActive(true);
				barrelObj.SetActive(true);
				barrelBushingObj.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_plug");
			}

			if (step == 7) {
				// This mirrors detaching step 0: only the magazine is turned on and the slide's
				// renderer is enabled before m1911a1_ass_mag is queued.
				magazineObj.SetActive(true);
				slideObj.GetComponent<Renderer>().enabled = true;
				gameObject.GetComponent<Animation>().PlayQueued("m1911a1_ass_mag");
			}
		}
	}
}
