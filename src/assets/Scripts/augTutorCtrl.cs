/*
 * Plays the guided animation for each tutorial step. onStart adds ten part objects to the
 * inherited details list and then calls base.onStart. For each step, the two step methods call the
 * base version, set the help text from a localised array indexed by step, make the parts used in
 * that step active, and queue that step's clip. Disassembly uses steps 0–5 and assembly uses steps
 * 0–4. Any step outside those ranges still gets the base call and the text lookup, but no clip.
 */
using UnityEngine;

namespace Assets.Scripts{
public class augTutorCtrl : TutorialAnimationController {
	public GameObject USM;
	public GameObject barrel;
	public GameObject barrel_lock;
	public GameObject magazine;
	public GameObject reloader;
	public GameObject receiver;
	public GameObject receiver_lock;
	public GameObject slide;
	public GameObject usm_lock;
	public GameObject butt;
	
	
	public override void onStart(){
		base.details.Add(USM);
		base.details.Add(barrel);
		base.details.Add(barrel_lock);
		base.details.Add(magazine);
		base.details.Add(reloader);
		base.details.Add(receiver);
		base.details.Add(receiver_lock);
		base.details.Add(slide);
		base.details.Add(usm_lock);
		base.details.Add(butt);
		
		base.onStart();
	}
	
	public override void setDetachingStepAnimation (int step){
		base.setDetachingStepAnimation(step);
		// The step is used as an index into AUG_Tutor_dis, so it must lie inside that array's
		// bounds.
		game.guiCtrl.setTutorString(i18nController.AUG_Tutor_dis[step]);
		
		// Turned back on at every call, because some steps leave the receiver active but invisible
		// so that the parts inside it can be seen.
		receiver.GetComponent<Renderer>().enabled = true;
		
		if(step == 0){
			magazine.SetActive(true);

			// PlayQueued starts the clip after whatever is already playing on this object, rather
			// than cutting it off.
			gameObject.GetComponent<Animation>().PlayQueued("aug_disMag");
		}
		
		if(step == 1){
			receiver.SetActive(true);
			receiver.GetComponent<Renderer>().enabled = false;
			reloader.SetActive(true);			
			// The barrel lock is hidden for the check step and shown again for barrel removal in
			// step 2.
			barrel_lock.SetActive(false);
			
			gameObject.GetComponent<Animation>().PlayQueued("aug_disCheck");
		}
	
		if(step == 2){			
			barrel.SetActive(true);
			receiver.SetActive(true);
			receiver.GetComponent<Renderer>().enabled = false;
			reloader.SetActive(false);			
			barrel_lock.SetActive(true);
			
			gameObject.GetComponent<Animation>().PlayQueued("aug_disBarrel");
		}
		
		if(step == 3){
			receiver.SetActive(true);			
			reloader.SetActive(true);
			receiver_lock.SetActive(true);
			
			gameObject.GetComponent<Animation>().PlayQueued("aug_disReceiver");
		}
		
		if(step == 4){
			slide.SetActive(true);
	
			gameObject.GetComponent<Animation>().PlayQueued("aug_disSlide");
		}
	
		if(step == 5){
			usm_lock.SetActive(true);
			butt.SetActive(true);

			USM.SetActive(true);
			gameObject.GetComponent<Animation>().PlayQueued("aug_disUSM");
		}
	}

	public override void setAttachingStepAnimation (int step){
		base.setAttachingStepAnimation(step);
		// Assembly text comes from AUG_Tutor_ass, indexed the same way.
		game.guiCtrl.setTutorString(i18nController.AUG_Tutor_ass[step]);
		
		receiver.GetComponent<Renderer>().enabled = true;
		
		if(step == 0){
			usm_lock.SetActive(true);
			butt.SetActive(true);
		
			USM.SetActive(true);
			gameObject.GetComponent<Animation>().PlayQueued("aug_assUSM");
		}
		
		if(step == 1){
			slide.SetActive(true);
			gameObject.GetComponent<Animation>().PlayQueued("aug_assSlide");
		}
		
		if(step == 2){
			receiver.SetActive(true);
			reloader.SetActive(true);
			gameObject.GetComponent<Animation>().PlayQueued("aug_assReceiver");
			
		}
			
		if(step == 3){
			barrel.SetActive(true);
			receiver.SetActive(true);
			// As in disassembly step 2, the receiver stays active but is hidden while the barrel
			// goes in.
			receiver.GetComponent<Renderer>().enabled = false;
			reloader.SetActive(false);
			barrel_lock.SetActive(true);
			
			gameObject.GetComponent<Animation>().PlayQueued("aug_assBarrel");
		}
		
		if(step == 4){
			magazine.SetActive(true);
			
			gameObject.GetComponent<Animation>().PlayQueued("aug_assMag");
		}
		
	}
	

}
}
