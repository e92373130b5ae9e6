/*
 * Plays the AKS-74 tutorial. On start it adds eleven part objects to the inherited details list
 * and remembers where the bolt sits. For each disassembly or assembly step it runs the base
 * class's step handler first, shows that step's localized instruction, switches on the parts the
 * step's clip moves and queues that clip on this object's Animation component. For most steps,
 * assembly step 8 - k plays the reverse clip of disassembly step k. Steps 1 to 3 of disassembly
 * and 5 to 7 of assembly are ordered differently.
 */
using UnityEngine;

namespace Assets.Scripts
{
    // the AKS-74's steps in the order of AKS74_Tutor_*: no case, the ramrod and the compensator
    public class AKS74TutorialAnimationController : TutorialAnimationController
    {
        public GameObject FlagObj;
        public GameObject GazTubeObj;
        public GameObject KrishkaObj;
        public GameObject KryuchokObj;
        public GameObject MagazinObj;
        public GameObject PredohranitelObj;
        public GameObject ShompolObj;
        public GameObject DTKObj;
        public GameObject PrujinaObj;
        public GameObject ZatvornayaRamaObj;
        public GameObject ZatvorObj;
        /// <summary>
        /// Local position the bolt is put back to before either bolt carrier clip. It is written
        /// only in onStart, so each carrier clip starts from the same spot whatever earlier clips
        /// left.
        /// </summary>
        Vector3 ZatvorStartPos;

        public override void onStart()
        {
            // The parts are added before base.onStart is called, so they are already in the list
            // when it runs.
            this.details.Add(FlagObj);
            this.details.Add(GazTubeObj);
            this.details.Add(KrishkaObj);
            this.details.Add(KryuchokObj);
            this.details.Add(MagazinObj);
            this.details.Add(PredohranitelObj);
            this.details.Add(ShompolObj);
            this.details.Add(DTKObj);
            this.details.Add(PrujinaObj);
            this.details.Add(ZatvornayaRamaObj);
            this.details.Add(ZatvorObj);
            // Taken from wherever the bolt is at start-up. The components go into a new vector, so
            // later moves of the bolt leave the saved value alone.
            ZatvorStartPos = new Vector3(ZatvorObj.transform.localPosition.x, ZatvorObj.transform.localPosition.y, ZatvorObj.transform.localPosition.z);
            base.onStart();
        }

        public override void setDetachingStepAnimation(int step)
        {
            base.setDetachingStepAnimation(step);
            // The step number indexes the disassembly text table directly. Only 0 to 8 have clips
            // here, so any other value queues nothing.
            game.guiCtrl.setTutorString(i18nController.AKS74_Tutor_dis[step]);
            if (step == 0)
            {
                this.MagazinObj.SetActive(true);
                // PlayQueued starts the clip only after the clips already playing on this
                // Animation finish. Steps called in quick succession therefore line up instead of
                // cutting each other off.
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disMagazin");
            }
            if (step == 1)
            {
                this.KryuchokObj.SetActive(true);
                this.PredohranitelObj.SetActive(true);
                this.ZatvornayaRamaObj.SetActive(true);
                // This step also switches on the bolt carrier. Its assembly counterpart, step 5,
                // does not.
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disKontrolSpusk");
            }
            if (step == 2)
            {
                this.ShompolObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disShompol");
            }
            if (step == 3)
            {
                this.DTKObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disDTK");
            }
            if (step == 4)
            {
                this.KrishkaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disKrishka");
            }
            if (step == 5)
            {
                this.PrujinaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disPrujina");
            }
            if (step == 6)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                // The bolt is reset before the carrier clip. Step 7 skips the reset, so the bolt
                // clip starts wherever step 6's clip left the bolt.
                this.ZatvorObj.transform.localPosition = ZatvorStartPos;
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disZatvornayaRama");
            }
            if (step == 7)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disZatvor");
            }
            if (step == 8)
            {
                this.FlagObj.SetActive(true);
                this.GazTubeObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_disGasTube");
            }
        }

        public override void setAttachingStepAnimation(int step)
        {
            base.setAttachingStepAnimation(step);
            // Same lookup as in the disassembly method, but in the assembly text table.
            game.guiCtrl.setTutorString(i18nController.AKS74_Tutor_ass[step]);
            if (step == 0)
            {
                this.FlagObj.SetActive(true);
                this.GazTubeObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assGasTube");
            }
            if (step == 1)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assZatvor");
            }
            if (step == 2)
            {
                this.ZatvornayaRamaObj.SetActive(true);
                this.ZatvorObj.SetActive(true);
                // Same reset as disassembly step 6. This clip starts from the saved spot rather
                // than from where step 1's bolt clip left the bolt.
                this.ZatvorObj.transform.localPosition = ZatvorStartPos;
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assZatvornayaRama");
            }
            if (step == 3)
            {
                this.PrujinaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assPrujina");
            }
            if (step == 4)
            {
                this.KrishkaObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assKrishka");
            }
            if (step == 5)
            {
                this.KryuchokObj.SetActive(true);
                this.PredohranitelObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assSpusk");
            }
            if (step == 6)
            {
                this.DTKObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assDTK");
            }
            if (step == 7)
            {
                this.ShompolObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assShompol");
            }
            if (step == 8)
            {
                this.MagazinObj.SetActive(true);
                this.gameObject.GetComponent<Animation>().PlayQueued("AKS74_assMagazin");
            }
        }
    }
}
