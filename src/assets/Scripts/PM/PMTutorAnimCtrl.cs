/*
 * Drives the PM tutorial animations. onStart registers five part objects with the base and records
 * ZatvorObj's starting local pose. Each step call shows that step's localized tutor text, turns
 * ZatvorObj's renderer back on, activates the objects the step needs and queues that step's clip
 * on this GameObject's Animation.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PMTutorAnimCtrl : TutorialAnimationController
    {
        public GameObject ZatvorObj, VozvratObj, MagazinObj, SkobaObj, PerevodchikObj;
        /// <summary>
        /// Captured once in onStart so that assembly step 2 can snap ZatvorObj back to this pose.
        /// </summary>
        private Vector3 ZatvorStartPos, ZatvorStartRot;

        public override void onStart()
        {
            details.Add(ZatvorObj);
            details.Add(VozvratObj);
            details.Add(MagazinObj);
            details.Add(SkobaObj);
            details.Add(PerevodchikObj);

            // The pose is copied before base.onStart runs, so it is the one present when onStart
            // is called, not any later animated pose.
            ZatvorStartPos = new Vector3(ZatvorObj.transform.localPosition.x, ZatvorObj.transform.localPosition.y, ZatvorObj.transform.localPosition.z);
            ZatvorStartRot = new Vector3(ZatvorObj.transform.localEulerAngles.x, ZatvorObj.transform.localEulerAngles.y, ZatvorObj.transform.localEulerAngles.z);

            base.onStart();
        }

        public override void setDetachingStepAnimation(int step)
        {
            base.setDetachingStepAnimation(step);
            // step indexes PM_Tutor_dis directly, so it must lie within that array's bounds.
            game.guiCtrl.setTutorString(i18nController.PM_Tutor_dis[step]);
            // The renderer is re-enabled on every step because assembly step 2 hides it.
            ZatvorObj.GetComponent<Renderer>().enabled = true;

            if (step == 0)
            {
                MagazinObj.SetActive(true);
                // PlayQueued waits for the currently playing clip to finish instead of cutting it
                // off, so quick step changes play their clips in sequence.
                gameObject.GetComponent<Animation>().PlayQueued("pm_disMagazin");
            }

            if (step == 1)
            {
                ZatvorObj.SetActive(true);
                PerevodchikObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_disControl");
            }

            if (step == 2)
            {
                SkobaObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_disSkoba");
            }

            if (step == 3)
            {
                SkobaObj.SetActive(true);
                ZatvorObj.SetActive(true);
                PerevodchikObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_disZatvor");
            }

            if (step == 4)
            {
                VozvratObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_disSpring");
            }
        }

        public override void setAttachingStepAnimation(int step)
        {
            base.setAttachingStepAnimation(step);
            // Assembly steps use PM_Tutor_ass, which has the same bounds rule as the disassembly
            // array.
            game.guiCtrl.setTutorString(i18nController.PM_Tutor_ass[step]);
            ZatvorObj.GetComponent<Renderer>().enabled = true;

            if (step == 0)
            {
                VozvratObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_assSpring");
            }

            if (step == 1)
            {
                SkobaObj.SetActive(true);
                ZatvorObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_assZatvor");
            }

            if (step == 2)
            {
                ZatvorObj.SetActive(true);
                // ZatvorObj is reset to its recorded pose and hidden while pm_assSafety plays; the
                // next step call turns its renderer back on.
                ZatvorObj.transform.localPosition = ZatvorStartPos;
                ZatvorObj.transform.localEulerAngles = ZatvorStartRot;
                ZatvorObj.GetComponent<Renderer>().enabled = false;

                PerevodchikObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_assSafety");
            }

            if (step == 3)
            {
                MagazinObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("pm_assMagazin");
            }
        }
    }
}
