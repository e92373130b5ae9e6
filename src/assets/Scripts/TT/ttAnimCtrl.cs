/*
 * Runs the tutorial's animated walkthrough for this pistol. On start it registers eight part
 * objects with the inherited details list. For each disassembly or assembly step it then does
 * three things: it shows that step's tutorial text, switches on the parts the step's clip moves,
 * and queues the clip on this object's Animation component.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class ttAnimCtrl : TutorialAnimationController { 
		public GameObject slideObj;
		public GameObject barrelObj;
		public GameObject bushingObj;
		public GameObject recoilObj;
		public GameObject magazineObj;
		public GameObject slideStopSpringObj;
		public GameObject slideStopObj;
		public GameObject housingObj;

		//загрузка данных из игрового контроллера
		public override void onStart() {
			// The parts are added before base.onStart is called, so the inherited start logic runs
			// with the list already filled. The order here differs from the field order.
			details.Add(slideObj);
			details.Add(barrelObj);
			details.Add(magazineObj);
			details.Add(slideStopObj);
			details.Add(bushingObj);
			details.Add(recoilObj);
			details.Add(slideStopSpringObj);
			details.Add(housingObj);

			base.onStart();
		}

		//установка анимации и отображения текста для разборки
		public override void setDetachingStepAnimation(int step) {
			// The base call runs first. Each branch below tests the step with its own if, so a
			// step value with no branch (anything outside 0–7) still gets its text but queues no
			// clip.
			base.setDetachingStepAnimation (step);

			game.guiCtrl.setTutorString (i18nController.TT_Tutor_dis [step]);

			//извлечение магазина
			if (step == 0) {
				magazineObj.SetActive (true);

				// PlayQueued appends the clip after the clips already playing instead of cutting
				// them off, so steps advanced quickly play their clips one after another.
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_mag");
			}
			//проверка пистолета
			if (step == 1) {
				slideObj.SetActive(true);
				housingObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_check");
			}
			//взвод пистолета на предохранитель
			if (step == 2) {
				slideStopObj.SetActive(true);
				slideStopSpringObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_stoper");
			}
			//снятие затвора предохранителя
			if (step == 3) {
				// Steps 3 and 4 switch on the same four parts (slide, barrel, bushing, recoil) and
				// differ only in the clip they queue.
				slideObj.SetActive(true);
				barrelObj.SetActive (true);
				bushingObj.SetActive (true);
				recoilObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_slide");
			}
			//снятие колодки с возвратной пружиной
			if (step == 4) {
				slideObj.SetActive(true);
				barrelObj.SetActive (true);
				bushingObj.SetActive (true);
				recoilObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_recoil");
			}
			//снятие длинного ствола
			if (step == 5) {
				slideObj.SetActive(true);
				barrelObj.SetActive (true);
				bushingObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_bushing");
			}
			//снятие затворной рамы со стволом из направляющих
			if (step == 6) {
				slideObj.SetActive(true);
				barrelObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_barrel");
			}
			//снятие корпуса пистолета
			if (step == 7) {
				housingObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_dis_housing");
			}
		}

		//установка анимации и отображения текста для сборки
		public override void setAttachingStepAnimation(int step) {
			// Assembly steps run 0–6, roughly the disassembly order reversed: housing first,
			// magazine last. A step with no branch shows text only.
			base.setAttachingStepAnimation (step);
			
			game.guiCtrl.setTutorString (i18nController.TT_Tutor_ass [step]);
			
			//корпус
			if ( step == 0) {
				housingObj.SetActive(true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_ass_housing");
			}
			//длинный ствол
			if ( step == 1) {
				slideObj.SetActive(true);
				barrelObj.SetActive (true);

				gameObject.GetComponent<Animation> ().PlayQueued ("TT_ass_barrel");
			}
			//колодка
			if ( step == 2) {
				slideObj.SetActive(true);
				barrelObj.SetActive (true);
				bushingObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_ass_bushing");
			}
			//возвратный механизм
			if ( step == 3) {
				slideObj.SetActive(true);
				barrelObj.SetActive (true);
				bushingObj.SetActive (true);
				recoilObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_ass_recoil");
			}
			//затворная рама
			if ( step == 4) {
				slideObj.SetActive(true);
				barrelObj.SetActive (true);
				bushingObj.SetActive (true);
				recoilObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_ass_slide");
			}
			//предохранитель с пружиной
			if ( step == 5) {
				slideStopObj.SetActive(true);
				slideStopSpringObj.SetActive (true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_ass_stoper");
			}
			//магазин
			if ( step == 6) {
				magazineObj.SetActive(true);
				
				gameObject.GetComponent<Animation> ().PlayQueued ("TT_ass_mag");
			}
		}
	}
}
