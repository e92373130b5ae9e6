/*
 * Drives the tutorial animation for one weapon model. onStart fills the inherited details list
 * with the fifteen part objects before the base onStart runs. Each step method sets the tutor text
 * from its i18nController array, activates the parts its clip needs and queues a named clip on the
 * Animation component, so the clip starts only after earlier queued clips finish. Steps 0 to 12
 * have clips; any other step only runs the base method and sets the text.
 */
using UnityEngine;

/*
 * Объект, связанный с HUD, и контролирующий анимацию выполнения действий
 */

namespace Assets.Scripts
{
    public class VSSTutorialAnimationController : TutorialAnimationController
    {
        public GameObject objKryuchok;
        public GameObject objPredohranitel;
        public GameObject objMagazin;
        public GameObject objZashyolka;
        public GameObject objPriklad;
        public GameObject objGlushak;
        public GameObject objCevio;
        public GameObject objPSO;
        public GameObject objKrishka;
        public GameObject objPrujinaVozvrat;
        public GameObject objGazTube;
        public GameObject objZatvornayaRama;
        public GameObject objZatvor;
        public GameObject objPrujinaBoevaya;
        public GameObject objUdarnik;

        public override void onStart()
        {
            //в этом списке обязательно должны быть все детали, и они должны быть расположены    
            //в этом же порядке, в каком сверху вниз расположены заголовки детелей в иерархии HUD_Tutorial_Animation    
            details.Add(objKryuchok);
            details.Add(objPredohranitel);
            details.Add(objMagazin);
            details.Add(objZashyolka);
            details.Add(objPriklad);
            details.Add(objGlushak);
            details.Add(objCevio);
            details.Add(objPSO);
            details.Add(objKrishka);
            details.Add(objPrujinaVozvrat);
            details.Add(objGazTube);
            details.Add(objZatvornayaRama);
            details.Add(objZatvor);
            details.Add(objPrujinaBoevaya);
            details.Add(objUdarnik);

            // Base setup runs only after the list is complete, so it sees all fifteen entries.
            base.onStart();
        }

        public override void setDetachingStepAnimation(int step)
        {
            // Parts are activated below only after the base method has returned.
            base.setDetachingStepAnimation(step);

            // The step indexes the disassembly text array directly, so that array needs an entry
            // for every step passed in.
            game.guiCtrl.setTutorString(i18nController.VSS_Tutor_dis[step]);

            if (step == 0)
            {
                objMagazin.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disMagazin");
            }
            if (step == 1)
            {
                objPredohranitel.SetActive(true);
                // Step 1 activates three parts for a single clip.
                objZatvornayaRama.SetActive(true);
                objKryuchok.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disControlTrigger");
            }
            if (step == 2)
            {
                objPSO.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disPSO1");
            }
            if (step == 3)
            {
                objGlushak.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disGlushak");
            }
            if (step == 4)
            {
                objKrishka.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disKrishka");
            }
            if (step == 5)
            {
                objPrujinaVozvrat.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disPrujinaVozvrat");
            }
            if (step == 6)
            {
                objPrujinaBoevaya.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disPrujinaBoevaya");
            }
            if (step == 7)
            {
                objUdarnik.SetActive(true);
                // objZatvornayaRama is activated again in steps 8 and 9; SetActive(true) on an
                // already active object changes nothing.
                objZatvornayaRama.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disUdarnik");
            }
            if (step == 8)
            {
                objZatvornayaRama.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disZatvornayaRama");
            }
            if (step == 9)
            {
                objZatvornayaRama.SetActive(true);
                objZatvor.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disZatvor");
            }
            if (step == 10)
            {
                objCevio.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disCevio");
            }
            if (step == 11)
            {
                objGazTube.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disGasTube");
            }
            if (step == 12)
            {
                objPriklad.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_disPriklad");
            }
        }

        public override void setAttachingStepAnimation(int step)
        {
            base.setAttachingStepAnimation(step);

            // The step indexes the assembly text array directly, so that array needs an entry for
            // every step passed in.
            game.guiCtrl.setTutorString(i18nController.VSS_Tutor_ass[step]);

            // Assembly steps 0 to 8 mirror disassembly steps 12 down to 4; for example, assembly
            // step 0 (Priklad) matches disassembly step 12, and assembly step 4 matches step 8.
            if (step == 0)
            {
                objPriklad.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assPriklad");
            }
            if (step == 1)
            {
                objGazTube.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assGasTube");
            }
            if (step == 2)
            {
                objCevio.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assCevio");
            }
            if (step == 3)
            {
                objZatvor.SetActive(true);
                objZatvornayaRama.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assZatvor");
            }
            if (step == 4)
            {
                // Activates both parts, as step 3 does, so the frame clip can play on whichever
                // part was still hidden.
                objZatvor.SetActive(true);
                objZatvornayaRama.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assZatvornayaRama");
            }
            if (step == 5)
            {
                objUdarnik.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assUdarnik");
            }
            if (step == 6)
            {
                objPrujinaBoevaya.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assPrujinaBoevaya");
            }
            if (step == 7)
            {
                objPrujinaVozvrat.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assPrujinaVozvrat");
            }
            if (step == 8)
            {
                objKrishka.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assKrishka");
            }
            if (step == 9)
            {
                objPredohranitel.SetActive(true);
                // Only the control part is shown here, and its clip is a separate On clip rather
                // than the reverse of disassembly step 1, which also activates the frame and the
                // trigger object.
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assPredohranitelOn");
            }
            if (step == 10)
            {
                objGlushak.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assGlushak");
            }
            if (step == 11)
            {
                objPSO.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assPSO1");
            }
            if (step == 12)
            {
                // The magazine goes back last, mirroring disassembly step 0.
                objMagazin.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("VSS_assMagazin");
            }
        }
    }

}
