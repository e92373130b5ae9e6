/*
 * Runs the M4A1 strip-and-assemble game on top of GameController, keeping each part's state in its
 * own component and reading those states to judge progress. Start fills the inherited details list
 * and only then calls base.Start, and StartGame loads the magazine and shows accessories after
 * base.StartGame has run. unsetTouchingLayers recomputes, from the lower receiver, spring,
 * carrier, striker and bolt states, which colliders and touch layers are active. The checks
 * compare all relevant part states against a fixed snapshot, one snapshot per step for steps 1 to
 * 7 in each direction. ToggleTransparent swaps materials on a few outer parts according to the
 * inherited transparentLevel.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts {
public class m4a1GameController : GameController
{
    /// <summary>
    /// Only ToggleTransparent assigns these two materials, choosing between them by
    /// transparentLevel.
    /// </summary>
    [Header("Materials")]
    public Material solidMaterial;
    public Material transparentMaterial;

    [Header("Bullet emmited details")]
    public BulletEmmiter BulletEmmiterObj;

    [Header("Details")]
    public RootDetail M4A1Dummy;
    public m4a1Kryuchok KryuchokObj;
    public m4a1Perevodchic PerevodchicObj;
    public m4a1ZashyolkaMag ZashyolkaMagObj;
    public m4a1Zaderjka ZaderjkaObj;
    /// <summary>
    /// FrontPin and BackPin share one type; CheckAllDetached requires only BackPin to be outed,
    /// while the attach checks and detaching steps 1 and 2 need both ined.
    /// </summary>
    public m4a1LowerPin FrontPin;
    public m4a1LowerPin BackPin;
    public m4a1Magazin MagazinObj;
    public m4a1Lower LowerObj;
    public m4a1Priklad PrikladObj;
    public m4a1ForwardAssist ForwardAssistObj;
    public m4a1Shtorka ShtorkaObj;
    public m4a1SpringDampfer SpringDampferObj;
    public m4a1ZatvornayaRama ZatvornayaRamaObj;
    public m4a1Rychag RychagObj;
    public m4a1Kurok KurokObj;
    public m4a1Udarnik UdarnikObj;
    public m4a1Zatvor ZatvorObj;
    public m4a1ZatvorPin ZatvorPinObj;
    public m4a1UdarnikHairpin UdarnikHairpinObj;
    /// <summary>
    /// ArrestorObj appears only in the details list here, while SilencerObj is also shown or hidden
    /// by StartGame.
    /// </summary>
    public m4a1Dulnik ArrestorObj;
    public m4a1Dulnik SilencerObj;
    /// <summary>
    /// CelicObj is only registered here; OpticsObj is toggled by StartGame exactly as SilencerObj
    /// is.
    /// </summary>
    public m4a1Sights CelicObj;
    public m4a1Sights OpticsObj;

    [Header("Transparancy Textures")]
    public GameObject HandGuardObj;
    public GameObject SpringTubeObj;



    public static bool wasJamed = false;

    // Use this for initialization
    public override void Start () {
        // Both are set to 7, the highest step number that checkDetachingProgress and
        // checkAttachingProgress recognise.
        attach_towin_step = 7;
        detach_towin_step = 7;

        // Every part goes into the inherited details list before base.Start() is called at the end
        // of this method.
        details.Add(BulletEmmiterObj);

        details.Add(M4A1Dummy);
        details.Add(KryuchokObj);
        details.Add(PerevodchicObj);
        details.Add(ZashyolkaMagObj);
        details.Add(ZaderjkaObj);
        details.Add(FrontPin);
        details.Add(BackPin);
        details.Add(MagazinObj);
        details.Add(LowerObj);
        details.Add(PrikladObj);
        details.Add(ForwardAssistObj);
        details.Add(SpringDampferObj);
        details.Add(ZatvornayaRamaObj);
        details.Add(RychagObj);
        details.Add(ShtorkaObj);
        details.Add(KurokObj);
        details.Add(UdarnikObj);
        details.Add(ZatvorObj);
        details.Add(ZatvorPinObj);
        details.Add(UdarnikHairpinObj);
        details.Add(ArrestorObj);
        details.Add(SilencerObj);
        details.Add(CelicObj);
        details.Add(OpticsObj);

        // Called last, so the base startup already sees the full details list.
        base.Start();

    }

    public override void StartGame(GameMode mode)
    {
        // The branches below read the inherited gameMode only after base.StartGame(mode) has run.
        base.StartGame(mode);

        // Firing mode loads a full 30-round magazine that refills when detached; every other mode
        // loads 1 round with no refill.
        if (gameMode == GameMode.firing) {
            MagazinObj.isReloadOnDetach = true;
            MagazinObj.reloadBullets(30);
        } else {
            // Non-short-circuit & gives the same result as && here; for example, detaching mode
            // calls OnZatvor, while attaching and tutorial_attach skip it.
            if (gameMode != GameMode.attaching & gameMode != GameMode.tutorial_attach) {
                BulletEmmiterObj.OnZatvor();
            }
            MagazinObj.isReloadOnDetach = false;
            MagazinObj.reloadBullets(1);
        }

        // Both accessories appear only in firing mode with the isM4A1Acessory achievement
        // unlocked; any other start deactivates them again.
        OpticsObj.gameObject.SetActive(gameMode == GameMode.firing && AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isM4A1Acessory).isUnlocked);
        SilencerObj.gameObject.SetActive(gameMode == GameMode.firing && AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isM4A1Acessory).isUnlocked);

    }

    protected override void unsetTouchingLayers()
    {
        // default(m4a1Lower.State) is the enum's zero value; for example, lower in that state with
        // the magazine attached gives false, so the magazine's mesh collider is off.
        MagazinObj.gameObject.GetComponent<MeshCollider>().enabled =
            (LowerObj.state != default(m4a1Lower.State) | MagazinObj.state == m4a1Magazin.State.detached ) ;
        // The spring's mesh and box colliders follow the same rule, with the spring's detached
        // state in place of the magazine's.
        SpringDampferObj.gameObject.GetComponent<MeshCollider>().enabled =
                (LowerObj.state != default(m4a1Lower.State) | SpringDampferObj.state == m4a1SpringDampfer.State.detached);

        SpringDampferObj.gameObject.GetComponent<BoxCollider>().enabled =
                (LowerObj.state != default(m4a1Lower.State) | SpringDampferObj.state == m4a1SpringDampfer.State.detached);

        // Passes exactly the negation of the magazine-collider condition above, so the lower's
        // magazine bounds are used only while that collider is off.
        LowerObj.SetBoundsWithMag(LowerObj.state == default(m4a1Lower.State) & MagazinObj.state != m4a1Magazin.State.detached);

        // FrontPin gets true only when the lower is fully detached, while BackPin gets true in any
        // lower state other than attached.
        FrontPin.unsetTouchingLayer(LowerObj.state == m4a1Lower.State.detached);
        BackPin.unsetTouchingLayer(LowerObj.state != m4a1Lower.State.attached);

        SpringDampferObj.unsetTouchingLayer(LowerObj.state == m4a1Lower.State.attached & SpringDampferObj.state != m4a1SpringDampfer.State.detached);
        // & binds tighter than ||, so the parentheses keep the carrier's attached/attachedZaderjka
        // alternative grouped before it is ANDed with the lower and spring conditions.
        ZatvornayaRamaObj.unsetTouchingLayer(LowerObj.state == m4a1Lower.State.attached & SpringDampferObj.state == m4a1SpringDampfer.State.attached
                                            & (ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
                                                || ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attachedZaderjka));
        // Forms a chain: the striker depends on the carrier, the bolt pin on the striker, and the
        // bolt on its pin.
        UdarnikObj.unsetTouchingLayer(ZatvornayaRamaObj.state != m4a1ZatvornayaRama.State.detached & UdarnikObj.state == m4a1Udarnik.State.attached);
        ZatvorObj.unsetTouchingLayer(ZatvorObj.state != m4a1Zatvor.State.detached & ZatvorPinObj.state != m4a1ZatvorPin.State.detached);
        ZatvorPinObj.unsetTouchingLayer(ZatvorPinObj.state != m4a1ZatvorPin.State.detached & UdarnikObj.state != m4a1Udarnik.State.detached);
    }

    protected override bool CheckAllAttached()
    {
        // The carrier may be attached or attachedZaderjka but must not have isJam set; every &
        // operand is evaluated, and the || is parenthesized so it binds as intended.
        if (MagazinObj.state == m4a1Magazin.State.attached & LowerObj.state == m4a1Lower.State.attached
                & FrontPin.state == m4a1LowerPin.State.ined & BackPin.state == m4a1LowerPin.State.ined
                & SpringDampferObj.state == m4a1SpringDampfer.State.attached
                & RychagObj.state == m4a1Rychag.State.attached
                & (ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
                || ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attachedZaderjka)
                & !ZatvornayaRamaObj.isJam
                & ZatvorObj.state == m4a1Zatvor.State.attached
                & ZatvorPinObj.state == m4a1ZatvorPin.State.attached
                & UdarnikObj.state == m4a1Udarnik.State.attached
            ) {
                return true;
            }
        return false;
    }

    protected override bool CheckAllDetached()
    {
        // The lower only has to be not attached, and FrontPin, KurokObj and the carrier's isJam
        // are not checked.
        if (MagazinObj.state == m4a1Magazin.State.detached & LowerObj.state != m4a1Lower.State.attached
                & BackPin.state == m4a1LowerPin.State.outed & SpringDampferObj.state == m4a1SpringDampfer.State.detached
                & RychagObj.state == m4a1Rychag.State.detached & ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached
                & ZatvorObj.state == m4a1Zatvor.State.detached & ZatvorPinObj.state == m4a1ZatvorPin.State.detached
                & UdarnikObj.state == m4a1Udarnik.State.detached) {
                return true;
            }
        return false;
    }

    protected override bool checkDetachingProgress(int step)
    {
        // Returns true only when step matches and every listed state matches that step's snapshot;
        // step values outside 1 to 7 fall through to false. Step 1 is magazine out with
        // KurokObj.FireCounter at 0 and everything else assembled.
        if (step == 1
            && MagazinObj.state == m4a1Magazin.State.detached
            && KurokObj.FireCounter == 0
            && LowerObj.state == m4a1Lower.State.attached
            && BackPin.state == m4a1LowerPin.State.ined
            && FrontPin.state == m4a1LowerPin.State.ined
            && SpringDampferObj.state == m4a1SpringDampfer.State.attached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
        ) return true;

        // Differs from step 1 only by FireCounter > 0 with the emitter in emmited; for example,
        // after one shot with the magazine removed, step 1 fails and step 2 can pass.
        if (step == 2
            && MagazinObj.state == m4a1Magazin.State.detached
            && KurokObj.FireCounter > 0
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
            && LowerObj.state == m4a1Lower.State.attached
            && BackPin.state == m4a1LowerPin.State.ined
            && FrontPin.state == m4a1LowerPin.State.ined
            && SpringDampferObj.state == m4a1SpringDampfer.State.attached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
        ) return true;

        // From here on, pins and FireCounter are ignored; the lower only needs to be not attached.
        if (step == 3
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.attached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        // Each later snapshot adds one more removal: spring here, then carrier with lever, then
        // striker, then bolt pin with bolt.
        if (step == 4
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.detached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        if (step == 5
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.detached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached
            && RychagObj.state == m4a1Rychag.State.detached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        if (step == 6
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.detached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached
            && RychagObj.state == m4a1Rychag.State.detached
            && UdarnikObj.state == m4a1Udarnik.State.detached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        if (step == 7
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.detached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached
            && RychagObj.state == m4a1Rychag.State.detached
            && UdarnikObj.state == m4a1Udarnik.State.detached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.detached
            && ZatvorObj.state == m4a1Zatvor.State.detached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;
        return false;
    }

    /// <summary>
    /// The snapshots run in reverse of detaching: step 1 matches detaching step 6 (only the bolt
    /// and its pin in), and step 2 matches detaching step 5 (striker in).
    /// </summary>
    protected override bool checkAttachingProgress(int step)
    {
        if (step == 1
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.detached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached
            && RychagObj.state == m4a1Rychag.State.detached
            && UdarnikObj.state == m4a1Udarnik.State.detached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        if (step == 2
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.detached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.detached
            && RychagObj.state == m4a1Rychag.State.detached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        // Carrier and lever back in, matching detaching step 4; step 4 then adds the spring.
        if (step == 3
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.detached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        if (step == 4
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state != m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.attached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        // The lower is attached but the pins are not checked until step 6.
        if (step == 5
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state == m4a1Lower.State.attached
            && SpringDampferObj.state == m4a1SpringDampfer.State.attached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        if (step == 6
            && MagazinObj.state == m4a1Magazin.State.detached
            && LowerObj.state == m4a1Lower.State.attached
            && BackPin.state == m4a1LowerPin.State.ined
            && FrontPin.state == m4a1LowerPin.State.ined
            && SpringDampferObj.state == m4a1SpringDampfer.State.attached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        // Only this final snapshot requires the magazine to be attached; no attaching step checks
        // FireCounter.
        if (step == 7
            && MagazinObj.state == m4a1Magazin.State.attached
            && LowerObj.state == m4a1Lower.State.attached
            && BackPin.state == m4a1LowerPin.State.ined
            && FrontPin.state == m4a1LowerPin.State.ined
            && SpringDampferObj.state == m4a1SpringDampfer.State.attached
            && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
            && RychagObj.state == m4a1Rychag.State.attached
            && UdarnikObj.state == m4a1Udarnik.State.attached
            && ZatvorPinObj.state == m4a1ZatvorPin.State.attached
            && ZatvorObj.state == m4a1Zatvor.State.attached
            && BulletEmmiterObj.state == BulletEmmiter.State.emmited
        ) return true;

        return false;
    }

    public override void ToggleTransparent()
    {
        // transparentLevel is read after the base toggle; values other than 0, 1 or 2 leave all of
        // these materials as they were.
        base.ToggleTransparent();

        if (transparentLevel == 0)
        {
            //PrikladObj
            PrikladObj.GetComponent<Renderer>().material = solidMaterial;
            // Lever is a separate renderer on PrikladObj, so it needs its own assignment.
            PrikladObj.Lever.GetComponent<Renderer>().material = solidMaterial;

            //Dummy
            M4A1Dummy.GetComponent<Renderer>().material = solidMaterial;
            
			//Shtorka
            ShtorkaObj.GetComponent<Renderer>().material = solidMaterial;

            HandGuardObj.GetComponent<Renderer>().material = solidMaterial;
            SpringTubeObj.GetComponent<Renderer>().material = solidMaterial;
        }

        // Level 1 makes only the stock, its lever and the hand guard transparent; the dummy,
        // Shtorka and spring tube stay solid.
        if (transparentLevel == 1)
        {
            //PrikladObj
            PrikladObj.GetComponent<Renderer>().material = transparentMaterial;
            PrikladObj.Lever.GetComponent<Renderer>().material = transparentMaterial;

            //Dummy
            M4A1Dummy.GetComponent<Renderer>().material = solidMaterial;

            //Shtorka
            ShtorkaObj.GetComponent<Renderer>().material = solidMaterial;

            HandGuardObj.GetComponent<Renderer>().material = transparentMaterial;
            SpringTubeObj.GetComponent<Renderer>().material = solidMaterial;
        }

        // Level 2 makes every part handled here transparent.
        if (transparentLevel == 2)
        {
            //PrikladObj
            PrikladObj.GetComponent<Renderer>().material = transparentMaterial;
            PrikladObj.Lever.GetComponent<Renderer>().material = transparentMaterial;

            //Dummy
            M4A1Dummy.GetComponent<Renderer>().material = transparentMaterial;

            //Shtorka
            ShtorkaObj.GetComponent<Renderer>().material = transparentMaterial;

            //Ствольная накладка
            HandGuardObj.GetComponent<Renderer>().material = transparentMaterial;

            //Газоотводная трубка
            SpringTubeObj.GetComponent<Renderer>().material = transparentMaterial;

        }
    }
}

}
