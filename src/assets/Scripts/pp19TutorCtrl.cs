/*
 * Plays the guided animation for one step of disassembly or assembly. Each setter calls its base
 * version, then shows that step's localized instruction and activates the objects the clip needs.
 * It then queues the clip on this object's Animation component. Steps 0 to 6 each have one clip;
 * other steps get only the base call and the text. Assembly mostly reverses the disassembly order,
 * except that the USM clip comes before the dulnik clip.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
	public class pp19TutorCtrl : TutorialAnimationController
	{
		public GameObject USM;
		public GameObject dulnik;
		public GameObject kojuh;
		public GameObject kryshka;
		public GameObject magazine;
		public GameObject vozvrat;
		public GameObject slider;
	
		public override void onStart()
		{
			// The setters below only ever call SetActive(true) on these objects. Nothing here
			// deactivates them.
			details.Add(USM);
			details.Add(dulnik);
			details.Add(kojuh);
			details.Add(kryshka);
			details.Add(magazine);
			details.Add(vozvrat);
			details.Add(slider);

			base.onStart();
		}
		
		public override void setDetachingStepAnimation (int step)
		{
			base.setDetachingStepAnimation(step);
			// The raw step indexes the text array, so it must be a valid index into it.
			game.guiCtrl.setTutorString (i18nController.PP19_Tutor_dis[step]);
			
			if (step == 0)
			{
				magazine.SetActive(true);
				// PlayQueued starts the clip only after the clips already playing on the component
				// finish, so quickly repeated steps play one after another.
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_disMag");
			}

			if (step == 1)
			{
				// This step needs both USM and slider visible. The slider is activated again at
				// step 5 for its own removal clip.
				USM.SetActive(true);
				slider.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_disCheck");
			}

			if (step == 2)
			{
				dulnik.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_disDulnik");
			}

			if (step == 3)
			{
				kryshka.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_disKryshka");
			}

			if (step == 4)
			{
				vozvrat.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_disVozvrat");
			}

			if (step == 5)
			{
				slider.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_disSlider");
			}

			if (step == 6)
			{
				kojuh.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_disKojuh");
			}
		}

		public override void setAttachingStepAnimation (int step)
		{
			base.setAttachingStepAnimation(step);
			// The assembly text comes from a separate array, indexed by the same step as the clip
			// below.
			game.guiCtrl.setTutorString (i18nController.PP19_Tutor_ass[step]);
			
			if (step == 0)
			{
				kojuh.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_assKojuh");
			}

			if (step == 1)
			{
				slider.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_assSlider");
			}

			if (step == 2)
			{
				vozvrat.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_assVozvrat");
			}

			if (step == 3)
			{
				kryshka.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_assKryshka");
			}

			if (step == 4)
			{
				USM.SetActive(true);
				// As in disassembly step 1, the USM clip needs the slider visible as well.
				slider.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_assUSM");
			}

			if (step == 5)
			{
				dulnik.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_assDulnik");
			}

			if (step == 6)
			{
				magazine.SetActive(true);
				gameObject.GetComponent<Animation>().PlayQueued ("pp19_assMag");
			}
		}
	}
}
