/*
 * Plays the M4A1 tutorial as queued animation clips, one per step, with steps 0 to 6 mapped to
 * clips numbered 1 to 7 in each direction. onStart registers the part objects in the inherited
 * details list and records the lower receiver's starting local pose before base.onStart runs. Each
 * step call runs the base step logic, sets the tutorial caption from the matching i18n array,
 * re-activates the parts that step shows, and queues its clip; attaching steps mirror the
 * detaching ones in reverse order.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts {
public class m4a1TutorAnimationCtrl : TutorialAnimationController
{
    [Header("Details")]
    public GameObject MagazinObj;
    public GameObject LowerObj;
    public GameObject BackPinObj;
    public GameObject KryuchokObj;
    public GameObject PerevodchikObj;
    public GameObject SpringObj;
    public GameObject ZashyolkaObj;
    public GameObject PrikladObj;
    public GameObject RychagObj;
    public GameObject ZatvornayaRamaObj;
    public GameObject UdarnikObj;
    public GameObject UdarnikPinObj;
    public GameObject ZatvorObj;
    public GameObject ZatvorPinObj;

    /// <summary>
    /// Local pose captured once in onStart and written back before the clips that show the lower,
    /// so each of those clips starts from the same lower position and angle.
    /// </summary>
    private Vector3 LowerStartAngle;
    private Vector3 LowerStartPosition;

    public override void onStart()
    {
        details.Add(MagazinObj);
        details.Add(LowerObj);
        details.Add(BackPinObj);
        details.Add(KryuchokObj);
        details.Add(PerevodchikObj);
        details.Add(SpringObj);
        details.Add(ZashyolkaObj);
        details.Add(PrikladObj);
        details.Add(RychagObj);
        details.Add(ZatvornayaRamaObj);
        details.Add(UdarnikObj);
        details.Add(UdarnikPinObj);
        details.Add(ZatvorObj);
        details.Add(ZatvorPinObj);

        // Captured before base.onStart() runs.
        LowerStartAngle = new Vector3(LowerObj.transform.localEulerAngles.x, LowerObj.transform.localEulerAngles.y, LowerObj.transform.localEulerAngles.z);
        LowerStartPosition = new Vector3(LowerObj.transform.localPosition.x, LowerObj.transform.localPosition.y, LowerObj.transform.localPosition.z);

        base.onStart();
    }

    public override void setDetachingStepAnimation(int step)
    {
        base.setDetachingStepAnimation(step);

        // step is used directly as an index into the caption collection, so it must be a valid
        // index into it.
        game.guiCtrl.setTutorString(i18nController.M4A1_Tutor_dis[step]);

        if (step == 0) {
            MagazinObj.SetActive(true);
            ZashyolkaObj.SetActive(true);

            LowerObj.transform.localPosition = LowerStartPosition;
            LowerObj.transform.localEulerAngles = LowerStartAngle;
            LowerObj.SetActive(true);
            // In steps 0 and 1 the lower is active but its renderer is disabled; steps 2 and 3
            // enable it again.
            LowerObj.GetComponent<Renderer>().enabled = false;
            // Animation.PlayQueued queues the clip after whatever is already playing rather than
            // cutting it off.
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_dis1");
        }

        if (step == 1) {
            RychagObj.SetActive(true);
            LowerObj.SetActive(true);
            LowerObj.GetComponent<Renderer>().enabled = false;
            KryuchokObj.SetActive(true);
            LowerObj.transform.localPosition = LowerStartPosition;
            LowerObj.transform.localEulerAngles = LowerStartAngle;
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_dis2");
        } 

        if (step == 2) {
            BackPinObj.SetActive(true);
            LowerObj.SetActive(true);
            LowerObj.GetComponent<Renderer>().enabled = true;
            LowerObj.transform.localPosition = LowerStartPosition;
            LowerObj.transform.localEulerAngles = LowerStartAngle;

            PrikladObj.SetActive(true);

            gameObject.GetComponent<Animation>().PlayQueued("m4a1_dis3");
        } 

        if (step == 3) {
            LowerObj.SetActive(true);
            LowerObj.GetComponent<Renderer>().enabled = true;
            LowerObj.transform.localPosition = LowerStartPosition;
            LowerObj.transform.localEulerAngles = LowerStartAngle;
            PrikladObj.SetActive(true);
            SpringObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_dis4");
        }

        // Steps 4 to 6 do not touch the lower's pose or renderer.
        if (step == 4) {
            RychagObj.SetActive(true);
            ZatvornayaRamaObj.SetActive(true);
            ZatvorObj.SetActive(true);
            ZatvorPinObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_dis5");
        }

        if (step == 5) {
            UdarnikObj.SetActive(true);
            UdarnikPinObj.SetActive(true);
            ZatvornayaRamaObj.SetActive(true);

            gameObject.GetComponent<Animation>().PlayQueued("m4a1_dis6");
        }

        if (step == 6) {
            ZatvornayaRamaObj.SetActive(true);
            ZatvorObj.SetActive(true);
            ZatvorPinObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_dis7");
        }

    }

    public override void setAttachingStepAnimation(int step)
    {
        base.setAttachingStepAnimation(step);
		
		// Assembly steps use the M4A1_Tutor_ass captions and m4a1_ass clips with the same
		// step-to-index rule.
		game.guiCtrl.setTutorString(i18nController.M4A1_Tutor_ass[step]);

        if (step == 0) {
            ZatvornayaRamaObj.SetActive(true);
            ZatvorObj.SetActive(true);
            ZatvorPinObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_ass1");
        }

        if (step == 1) {
            UdarnikObj.SetActive(true);
            UdarnikPinObj.SetActive(true);
            ZatvornayaRamaObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_ass2");
        }

        if (step == 2) {
            RychagObj.SetActive(true);
            ZatvornayaRamaObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_ass3");
        }

        if (step == 3) {
            LowerObj.SetActive(true);
            LowerObj.GetComponent<Renderer>().enabled = true;
            LowerObj.transform.localPosition = LowerStartPosition;
            LowerObj.transform.localEulerAngles = LowerStartAngle;

            PrikladObj.SetActive(true);
            SpringObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_ass4");
        }

        if (step == 4)
        {
            LowerObj.SetActive(true);
            LowerObj.GetComponent<Renderer>().enabled = true;
            LowerObj.transform.localPosition = LowerStartPosition;
            LowerObj.transform.localEulerAngles = LowerStartAngle;
            PrikladObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_ass5");
        }

        if (step == 5) {
            LowerObj.SetActive(true);
            // Like disassembly steps 0 and 1, this step keeps the lower active with its renderer
            // off.
            LowerObj.GetComponent<Renderer>().enabled = false;
            LowerObj.transform.localPosition = LowerStartPosition;
            LowerObj.transform.localEulerAngles = LowerStartAngle;

            BackPinObj.SetActive(true);

            gameObject.GetComponent<Animation>().PlayQueued("m4a1_ass6");
        }

        if (step == 6) {
            MagazinObj.SetActive(true);
            gameObject.GetComponent<Animation>().PlayQueued("m4a1_ass7");
        }

    }
}

}
