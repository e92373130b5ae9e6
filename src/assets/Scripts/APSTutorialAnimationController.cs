/*
 * Drives the tutorial for this model. For each detaching or attaching step from 0 to 3, it sets
 * the localized hint text, activates the parts involved and queues the matching animation clip.
 * The zatvor's local position and angles are recorded in onStart, so that attaching step 2 can
 * reset the zatvor and hide it while another part is shown.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class APSTutorialAnimationController : TutorialAnimationController {

        public GameObject ZatvorObj;
        public GameObject VozvratObj;
        public GameObject MagazinObj;
        public GameObject SkobaObj;
        public GameObject PerevodchikObj;

        /// <summary>
        /// These values are captured once in onStart, before any clip has moved the zatvor.
        /// </summary>
        Vector3 ZatvorStartPos;
        Vector3 ZatvorStartRot;

        public override void onStart() {
            details.Add(ZatvorObj);
            details.Add(VozvratObj);
            details.Add(MagazinObj);
            details.Add(SkobaObj);
            details.Add(PerevodchikObj);

            // The values are recorded before base.onStart runs, so they reflect the scene's
            // starting pose.
            ZatvorStartPos = new Vector3(ZatvorObj.transform.localPosition.x, ZatvorObj.transform.localPosition.y, ZatvorObj.transform.localPosition.z);
            ZatvorStartRot = new Vector3(ZatvorObj.transform.localEulerAngles.x, ZatvorObj.transform.localEulerAngles.y, ZatvorObj.transform.localEulerAngles.z);
            base.onStart();
        }

        public override void setDetachingStepAnimation(int step) {
            base.setDetachingStepAnimation(step);
            // step indexes the hint arrays directly, so each array needs an entry for every step
            // passed here.
            game.guiCtrl.setTutorString(i18nController.APS_Tutor_dis[step]);
            // The renderer is re-enabled on every step because attaching step 2 turns it off.
            ZatvorObj.GetComponent<Renderer>().enabled = true;
            if (step == 0) {
                MagazinObj.SetActive(true);
                // PlayQueued starts this clip after any clip that is already playing, rather than
                // cutting it off.
                gameObject.GetComponent<Animation>().PlayQueued("aps_disMagazin");
            }

            if (step == 1) {
                ZatvorObj.SetActive(true);
                PerevodchikObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("aps_disControl");
            }

            if (step == 2) {
                SkobaObj.SetActive(true);
                ZatvorObj.SetActive(true);
                PerevodchikObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("aps_disZatvor");
            }

            if (step == 3) {
                VozvratObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("aps_disSpring");
            }
        }

        public override void setAttachingStepAnimation(int step) {
            base.setAttachingStepAnimation(step);
            game.guiCtrl.setTutorString(i18nController.APS_Tutor_ass[step]);
            ZatvorObj.GetComponent<Renderer>().enabled = true;
            if (step == 0) {
                VozvratObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("aps_assSpring");
            }

            if (step == 1) {
                SkobaObj.SetActive(true);
                ZatvorObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("aps_assZatvor");
            }

            if (step == 2) {
                ZatvorObj.SetActive(true);
                // The zatvor is returned to its recorded pose and hidden, so the safety clip shows
                // the perevodchik without a zatvor left in an animated position.
                ZatvorObj.transform.localPosition = ZatvorStartPos;
                ZatvorObj.transform.localEulerAngles = ZatvorStartRot;
                ZatvorObj.GetComponent<Renderer>().enabled = false;
                PerevodchikObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("aps_assSafety");
            }

            if (step == 3) {
                MagazinObj.SetActive(true);
                gameObject.GetComponent<Animation>().PlayQueued("aps_assMagazin");
            }
        }
    }
}
