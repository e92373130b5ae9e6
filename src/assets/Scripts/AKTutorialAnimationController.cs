/*
 * Drives the AK tutorial by mapping each disassembly or reassembly step number to a localized hint
 * and a queued animation clip, and activates the parts that clip shows. onStart registers every
 * part object in the inherited details list and records the bolt's starting local position. Each
 * step method runs the base step handling, sets the hint text by the same index, then matches step
 * 0 to 8. Any other step number activates nothing and queues no clip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class AKTutorialAnimationController : TutorialAnimationController
    {
        public GameObject FlagObj;
        public GameObject GazTubeObj;
        public GameObject KrishkaObj;
        public GameObject KryuchokObj;
        public GameObject MagazinObj;
        public GameObject PredohranitelObj;
        public GameObject ShompolObj;
        public GameObject PrujinaObj;
        public GameObject ZatvornayaRamaObj;
        public GameObject ZatvorObj;
        public GameObject PenalObj;
        /// <summary>
        /// Bolt local position taken in onStart; the bolt carrier steps put the bolt back here, so
        /// their clip starts from the same place whatever an earlier clip left.
        /// </summary>
        Vector3 ZatvorStartPos;

        public override void onStart()
        {
            // The list is filled before base.onStart runs, so the base start already sees all
            // eleven parts.
            this.details.Add(FlagObj);
            this.details.Add(GazTubeObj);
            this.details.Add(KrishkaObj);
            this.details.Add(KryuchokObj);
            this.details.Add(MagazinObj);
            this.details.Add(PredohranitelObj);
            this.details.Add(ShompolObj);
            this.details.Add(PrujinaObj);
            this.details.Add(ZatvornayaRamaObj);
            this.details.Add(ZatvorObj);
            this.details.Add(PenalObj);
            // Vector3 is a value type, so this stored copy does not follow later moves of the
            // bolt.
            ZatvorStartPos = new Vector3(ZatvorObj.transform.localPosition.x, ZatvorObj.transform.localPosition.y, ZatvorObj.transform.localPosition.z);
            base.onStart();
        }

        public override void setDetachingStepAnimation(int step)
        {
            base.setDetachingStepAnimation(step);
            // Hint and clip share one index, e.g. step 3 shows AK_Tutor_dis[3] with the
            // AK_disShompol clip, so the text collection must cover every step passed in.
            game.guiCtrl.setTutorString(i18nController.AK_Tutor_dis[step]);
            if (step == 0)
            {
                this.MagazinObj.SetActive(true);
                // PlayQueued waits for animations already playing to finish, so clips from quickly
                // repeated steps run one after another instead of cutting each other off.
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disMagazin");
            }
            if (step == 1)
            {
                this.KryuchokObj.SetActive(true);
                this.PredohranitelObj.SetActive(true);
                // The bolt carrier is also activated here, so it stays visible during the trigger
                // clip.
                this.ZatvornayaRamaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disKontrolSpusk");
            }
            if (step == 2)
            {
                this.PenalObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disPenal");
            }
            if (step == 3)
            {
                this.ShompolObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disShompol");
            }
            if (step == 4)
            {
                this.KrishkaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disKrishka");
            }
            if (step == 5)
            {
                this.PrujinaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disPrujina");
            }
            if(step == 6){
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                // Unlike step 7, which plays the bolt clip from wherever the bolt is, this step
                // resets the bolt first.
                this.ZatvorObj.transform.localPosition = ZatvorStartPos;
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disZatvornayaRama");
            }
            if(step == 7){
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disZatvor");
            }
            if(step == 8)
            {
                this.FlagObj.SetActive(true);
                this.GazTubeObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_disGasTube");
            }
        }

        public override void setAttachingStepAnimation(int step)
        {
            base.setAttachingStepAnimation(step);
            // Same lookup scheme as disassembly but with the reassembly array, starting from the
            // gas tube at step 0 and ending with the magazine at step 8.
            game.guiCtrl.setTutorString(i18nController.AK_Tutor_ass[step]);
            if (step == 0)
            {
                this.FlagObj.SetActive(true);
                this.GazTubeObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assGasTube");
            }
            if (step == 1)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assZatvor");
            }
            if (step == 2)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                // Resets the bolt, which step 1's bolt clip may have moved, before the carrier
                // clip plays.
                this.ZatvorObj.transform.localPosition = ZatvorStartPos;
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assZatvornayaRama");
            }
            if (step == 3)
            {
                this.PrujinaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assPrujina");
            }
            if (step == 4)
            {
                this.KrishkaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assKrishka");
            }
            if (step == 5)
            {
                this.KryuchokObj.SetActive(true);
                this.PredohranitelObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assSpusk");
            }
            if (step == 6)
            {
                this.ShompolObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assShompol");
            }
            if (step == 7)
            {
                this.PenalObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assPenal");
            }
            if (step == 8)
            {
                this.MagazinObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AK_assMagazin");
            }
        }

    }
}
