/*
 * Plays the SR3M tutorial. onStart fills details with the twelve part objects before the base
 * onStart runs. For each detaching or attaching step, the step methods first call the base, then
 * show that step's localized instruction. For steps 0 to 9 they also activate the parts the step
 * involves and queue the matching clip on this object's Animation component, with assembly running
 * the disassembly order in reverse.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts {
public class SR3MTutorialAnimationController : TutorialAnimationController {
	public GameObject objKryuchok;
	public GameObject objPredohranitel;
	public GameObject objMagazin;
	public GameObject objZashyolka;
	public GameObject objCevio;
	public GameObject objKrishka;
	public GameObject objPrujinaVozvrat;
	public GameObject objGazTube;
	public GameObject objZatvornayaRama;
	public GameObject objZatvor;
	public GameObject objPrujinaBoevaya;
	public GameObject objUdarnik;

	public override void onStart() {
		details.Add(objKryuchok);
		details.Add(objPredohranitel);
		details.Add(objMagazin);
		details.Add(objZashyolka);
		details.Add(objCevio);
		details.Add(objKrishka);
		details.Add(objPrujinaVozvrat);
		details.Add(objGazTube);
		details.Add(objZatvornayaRama);
		details.Add(objZatvor);
		details.Add(objPrujinaBoevaya);
		details.Add(objUdarnik);
		base.onStart ();
	}

	public override void setDetachingStepAnimation(int step) {
		base.setDetachingStepAnimation (step);
		// step indexes SR3M_Tutor_dis directly, so it must be a valid index of that array; values
		// above 9 only set the text.
		game.guiCtrl.setTutorString (i18nController.SR3M_Tutor_dis[step]);
		if (step == 0) {
			objMagazin.SetActive (true);
			// PlayQueued starts the clip after the animations already playing finish, so clips
			// from consecutive steps play one after another instead of cutting each other off.
			GetComponent<Animation> ().PlayQueued ("sr3mDisMagazin");
		}
		if (step == 1) {
			objPredohranitel.SetActive (true);
			objZatvornayaRama.SetActive (true);
			objKryuchok.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisControlSpusk");
		}
		if (step == 2) {
			objKrishka.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisKrishka");
		}
		if (step == 3) {
			objPrujinaVozvrat.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisVozvrat");
		}
		if (step == 4) {
			objPrujinaBoevaya.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisBoevaya");
		}

		if (step == 5) {
			objUdarnik.SetActive (true);
			objZatvornayaRama.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisUdarnik");
		}
		if (step == 6) {
			objZatvornayaRama.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisZatvornayaRama");
		}
		if (step == 7) {
			objZatvornayaRama.SetActive (true);
			objZatvor.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisZatvor");
		}
		if (step == 8) {
			objCevio.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisCevio");
		}
		if (step == 9) {
			objGazTube.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mDisGasTube");
		}
	}

	public override void setAttachingStepAnimation(int step) {
		base.setAttachingStepAnimation (step);
		// Same pattern, indexing SR3M_Tutor_ass. Steps 2 and 3 both activate Zatvor and
		// ZatvornayaRama and differ only in the clip they queue.
		game.guiCtrl.setTutorString (i18nController.SR3M_Tutor_ass[step]);
		if (step == 0) {
			objGazTube.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssGasTube");
		}
		if (step == 1) {
			objCevio.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssCevio");
		}

		if (step == 2) {
			objZatvor.SetActive (true);
			objZatvornayaRama.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssZatvor");
		}
		if (step == 3) {
			objZatvor.SetActive (true);
			objZatvornayaRama.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssZatvornayaRama");
		}
		if (step == 4) {
			objUdarnik.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssUdarnik");
		}

		if (step == 5) {
			objPrujinaBoevaya.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssBoevaya");
		}

		if (step == 6) {
			objPrujinaVozvrat.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssVozvrat");
		}

		if (step == 7) {
			objKrishka.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssKrishka");
		}

		if (step == 8) {
			objPredohranitel.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssPredohranitel");
		}

		if (step == 9) {
			objMagazin.SetActive (true);
			GetComponent<Animation> ().PlayQueued ("sr3mAssMagazin");
		}
	}
}
}
