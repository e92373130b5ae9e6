/*
 * Plays the tutorial animation for each step of the APB assembly and disassembly guides. onStart
 * registers the eight detail objects with the base and records the starting local pose of the
 * zatvor before the base start runs. For each step, both set methods show the hint string for that
 * step index from i18nController, re-enable the zatvor renderer, activate the objects the clip
 * uses and queue the clip. Only steps 0 to 6 queue a clip.
 */
using UnityEngine;

namespace Assets.Scripts 
{
		public class APBTutorialAnimationController : TutorialAnimationController
		{
				public GameObject ZatvorObj;
				public GameObject VozvratObj;
				public GameObject MagazinObj;
				public GameObject SkobaObj;
				public GameObject PerevodchikObj;
				public GameObject TrubkaObj;
				public GameObject PrikladObj;
				public GameObject GlushakObj;

				private Vector3 ZatvorStartPos;
        		private Vector3 ZatvorStartRot;
		

				public override void onStart()
				{
						details.Add(ZatvorObj);
						details.Add(VozvratObj);
						details.Add(MagazinObj);
						details.Add(SkobaObj);
						details.Add(PerevodchikObj);
						details.Add(TrubkaObj);
						details.Add(PrikladObj);
						details.Add(GlushakObj);


						// The start pose is copied here so that attach step 3 can reset the zatvor
						// to it.
						ZatvorStartPos = new Vector3(ZatvorObj.transform.localPosition.x, ZatvorObj.transform.localPosition.y, ZatvorObj.transform.localPosition.z);
            			ZatvorStartRot = new Vector3(ZatvorObj.transform.localEulerAngles.x, ZatvorObj.transform.localEulerAngles.y, ZatvorObj.transform.localEulerAngles.z);
						
						base.onStart();
				}

				public override void setDetachingStepAnimation(int step)
				{
						 base.setDetachingStepAnimation(step);
						 game.guiCtrl.setTutorString(i18nController.APB_Tutor_dis[step]);
						 // The renderer is re-enabled on every step because attach step 3 hides
						 // it.
						 ZatvorObj.GetComponent<Renderer>().enabled = true;
				 
						 if (step == 0)
						 {
								 MagazinObj.SetActive(true);
								 // PlayQueued starts this clip only after the running ones finish,
								 // so steps called in quick succession play in order.
								 gameObject.GetComponent<Animation>().PlayQueued("apb_dis_mag");
							}
				
						 if (step == 1)
						 {
								 ZatvorObj.SetActive(true);
								 PerevodchikObj.SetActive(true);
								 gameObject.GetComponent<Animation>().PlayQueued("apb_dis_check");
						 }
						 
						 if (step == 2)
						 {
								 GlushakObj.SetActive(true);
								 gameObject.GetComponent<Animation>().PlayQueued("apb_dis_silencer");
						 }
						 
						 if (step == 3)
						 {
								 PrikladObj.SetActive(true);
								 gameObject.GetComponent<Animation>().PlayQueued("apb_dis_stock");
						 }
						 
						 if (step == 4)
						 {
								 SkobaObj.SetActive(true);
								 ZatvorObj.SetActive(true);
								 PerevodchikObj.SetActive(true);
							
								 gameObject.GetComponent<Animation>().PlayQueued("apb_dis_zatvor");
						 }
				
				
						 if (step == 5)
						 {
								 VozvratObj.SetActive(true);
								 gameObject.GetComponent<Animation>().PlayQueued("apb_dis_vozvrat");
						 }

						if (step == 6)
						{
								TrubkaObj.SetActive(true);
								gameObject.GetComponent<Animation>().PlayQueued("apb_dis_tube");
						}
				
				}
				
				public override void setAttachingStepAnimation(int step)
				{
						 base.setAttachingStepAnimation(step);
						 game.guiCtrl.setTutorString(i18nController.APB_Tutor_ass[step]);
						 ZatvorObj.GetComponent<Renderer>().enabled=true;
		
						 if (step == 0)
						 {
						 		TrubkaObj.SetActive(true);
								 gameObject.GetComponent<Animation>().PlayQueued("apb_ass_tube");
						}

						 if (step == 1)
						 {
								 VozvratObj.SetActive(true);
								 gameObject.GetComponent<Animation>().PlayQueued("apb_ass_vozvrat");
						 }


						 if (step == 2)
						 {
								 SkobaObj.SetActive(true);
								 ZatvorObj.SetActive(true);
				
								 gameObject.GetComponent<Animation>().PlayQueued("apb_ass_zatvor");
						 }
				
						 if (step == 3)
						 {
								 // The zatvor stays active but is reset to its start pose and
								 // hidden while the predohr clip plays.
								 ZatvorObj.SetActive(true);
								 ZatvorObj.transform.localPosition = ZatvorStartPos;
								 ZatvorObj.transform.localEulerAngles = ZatvorStartRot;
								 ZatvorObj.GetComponent<Renderer>().enabled = false;
							
								 PerevodchikObj.SetActive(true);
								gameObject.GetComponent<Animation>().PlayQueued("apb_ass_predohr");
						  }
		
						  if (step == 4)
						  {
								  PrikladObj.SetActive(true);
								  gameObject.GetComponent<Animation>().PlayQueued("apb_ass_stock");
						  }

						if (step == 5)
						{
							GlushakObj.SetActive(true);
							gameObject.GetComponent<Animation>().PlayQueued("apb_ass_silencer");
						}
						  
						  if (step == 6)
						  {
								  MagazinObj.SetActive(true);
								  gameObject.GetComponent<Animation>().PlayQueued("apb_ass_mag");
						  }
				
				}
		}
}
