/*
 * Drives the AKS-74U tutorial. onStart registers the ten part objects in the inherited details
 * list and records the start position of ZatvorObj, then calls base.onStart. For each disassembly
 * or assembly step, the base handler runs first. The step's text is then read from i18nController
 * at the same index, the parts that step shows are activated, and the step's clip is queued on the
 * Animation component.
 */
using UnityEngine;

namespace Assets.Scripts
{
    // the AKS-74U's steps in the order of AKS74U_Tutor_*: no case, no ramrod, the flame arrestor
    public class AKS74UTutorialAnimationController : TutorialAnimationController
    {
        public GameObject FlagObj;
        public GameObject GazTubeObj;
        public GameObject KrishkaObj;
        public GameObject KryuchokObj;
        public GameObject MagazinObj;
        public GameObject PredohranitelObj;
        public GameObject ArrestorObj;
        public GameObject PrujinaObj;
        public GameObject ZatvornayaRamaObj;
        public GameObject ZatvorObj;
        /// <summary>
        /// Local position of ZatvorObj, captured once in onStart; the two ZatvornayaRama steps put
        /// the part back here before their clip.
        /// </summary>
        Vector3 ZatvorStartPos;

        /// <summary>
        /// All ten parts are added to details before base.onStart runs, and ZatvorObj must be
        /// assigned, because its position is read here.
        /// </summary>
        public override void onStart()
        {
            this.details.Add(FlagObj);
            this.details.Add(GazTubeObj);
            this.details.Add(KrishkaObj);
            this.details.Add(KryuchokObj);
            this.details.Add(MagazinObj);
            this.details.Add(PredohranitelObj);
            this.details.Add(ArrestorObj);
            this.details.Add(PrujinaObj);
            this.details.Add(ZatvornayaRamaObj);
            this.details.Add(ZatvorObj);
            ZatvorStartPos = new Vector3(ZatvorObj.transform.localPosition.x, ZatvorObj.transform.localPosition.y, ZatvorObj.transform.localPosition.z);
            base.onStart();
        }

        public override void setDetachingStepAnimation(int step)
        {
            base.setDetachingStepAnimation(step);
            // The step indexes AKS74U_Tutor_dis directly, so a step past the end of that
            // collection throws before any part is touched; steps 0 to 7 each queue one clip.
            game.guiCtrl.setTutorString(i18nController.AKS74U_Tutor_dis[step]);
            // Branches only ever activate objects and never hide them; PlayQueued lets each clip
            // wait until clips already playing have finished.
            if (step == 0)
            {
                this.MagazinObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disMagazin");
            }
            if (step == 1)
            {
                this.KryuchokObj.SetActive(true);
                this.PredohranitelObj.SetActive(true);
                // Unlike the matching assembly step (5), this step also shows ZatvornayaRamaObj.
                this.ZatvornayaRamaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disKontrolSpusk");
            }
            if (step == 2)
            {
                this.ArrestorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disDulnik");
            }
            if (step == 3)
            {
                this.KrishkaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disKrishka");
            }
            if (step == 4)
            {
                this.PrujinaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disPrujina");
            }
            if (step == 5)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                // Resets ZatvorObj to its captured pose before the clip, as assembly step 2 does;
                // step 6 leaves its position as it is.
                this.ZatvorObj.transform.localPosition = ZatvorStartPos;
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disZatvornayaRama");
            }
            if (step == 6)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disZatvor");
            }
            if (step == 7)
            {
                this.FlagObj.SetActive(true);
                this.GazTubeObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_disGasTube");
            }
        }

        public override void setAttachingStepAnimation(int step)
        {
            base.setAttachingStepAnimation(step);
            game.guiCtrl.setTutorString(i18nController.AKS74U_Tutor_ass[step]);
            // Assembly step n shows the parts of disassembly step 7 − n, except that Spusk (5) and
            // Dulnik (6) keep the same relative order as disassembly steps 1 and 2.
            if (step == 0)
            {
                this.FlagObj.SetActive(true);
                this.GazTubeObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assGasTube");
            }
            if (step == 1)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assZatvor");
            }
            if (step == 2)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                this.ZatvorObj.transform.localPosition = ZatvorStartPos;
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assZatvornayaRama");
            }
            if (step == 3)
            {
                this.PrujinaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assPrujina");
            }
            if (step == 4)
            {
                this.KrishkaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assKrishka");
            }
            if (step == 5)
            {
                this.KryuchokObj.SetActive(true);
                this.PredohranitelObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assSpusk");
            }
            if (step == 6)
            {
                this.ArrestorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assDulnik");
            }
            if (step == 7)
            {
                this.MagazinObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74U_assMagazin");
            }
        }
    }
}
