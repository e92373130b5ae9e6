/*
 * Holds the SR3M rules for taking the model apart and putting it back together, on top of
 * VSSGameController. Start registers two extra parts, and StartGame loads the magazine and shows
 * the accessories according to the mode. The check methods compare the state of every part against
 * fixed snapshots. Detaching and attaching each have ten snapshots, numbered 1 to 10, and the
 * removal or fitting order moves through them one part at a time. The move methods remap incoming
 * step numbers before the base class gets them, and unsetTouchingLayers hands each part a flag
 * computed from the states of the parts around it.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

namespace Assets.Scripts {
public class SR3MGameController : VSSGameController {

	public SR3MPriklad SR3MPrikladObj;
	public SR3MRuchka SR3MRuchkaObj;
	/// <summary>
	/// The stock and grip are added to details before base.Start runs, so anything base.Start does
	/// with details already sees them.
	/// </summary>
	public override void Start() {
		details.Add(SR3MPrikladObj);
		details.Add(SR3MRuchkaObj);
		base.Start ();
		// Both are set after base.Start, so they replace any value it assigned; 10 matches the
		// highest step that checkDetachingProgress and checkAttachingProgress recognise.
		detach_towin_step = 10;
		attach_towin_step = 10;
	}
	public override void StartGame(GameController.GameMode mode) {
		base.StartGame (mode);
		// In firing mode the magazine holds 30 rounds and reloads on detach; every other mode gets
		// a single round with reload on detach turned off.
		if (gameMode == GameController.GameMode.firing) {
			Magazin.isReloadOnDetach = true;
			Magazin.reloadBullets (30);
		} else {
			// OnZatvor runs for every non-firing mode except attaching and tutorial_attach.
			if (gameMode != GameController.GameMode.attaching && gameMode != GameController.GameMode.tutorial_attach) {
				BulletEmmiter.OnZatvor ();
			}
			Magazin.isReloadOnDetach = false;
			Magazin.reloadBullets (1); //value for "load" checking only
		}
		// PSO and Glushak are active only when the mode is firing and the isSR3MAcessory
		// achievement is unlocked; in any other case both are deactivated.
		PSO.gameObject.SetActive (gameMode == GameController.GameMode.firing && AchievementsCtrl.getAchieve (AchievementsCtrl.AchieveTypes.isSR3MAcessory).isUnlocked);
		Glushak.gameObject.SetActive (gameMode == GameController.GameMode.firing && AchievementsCtrl.getAchieve (AchievementsCtrl.AchieveTypes.isSR3MAcessory).isUnlocked);
	}

	protected override void unsetTouchingLayers() {
		// Each flag comes only from part states: Zatvor's is true while the frame is not detached
		// and Zatvor is attached, and GazTube's is true while GazTube is not detached and either
		// the frame or Cevio is still on.
		Zatvor.unsetTouchingLayer (ZatvornayaRama.state != VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.attached);
		GazTube.unsetTouchingLayer (GazTube.state != VSSGazTube.State.detached && (ZatvornayaRama.state != VSSZatvornayaRama.State.detached || Cevio.state != VSSCevio.State.detached));
		// Udarnik and PrujinaBoevaya follow one rule: the flag is true while PrujinaVozvrat is not
		// detached and the part itself is not detached. PrujinaVozvrat's own flag tracks only
		// Krishka.
		Udarnik.unsetTouchingLayer (PrujinaVozvrat.state != VSSPrujinaVozvrat.State.detached && Udarnik.state != VSSUdarnik.State.detached);
		PrujinaVozvrat.unsetTouchingLayer (Krishka.state != VSSKrishka.State.detached);

		PrujinaBoevaya.unsetTouchingLayer (PrujinaVozvrat.state != VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state != VSSPrujinaBoevaya.State.detached);

		// The stock's flag is true only when the model is not flipped and the stock is closed; the
		// frame's is true when the frame is not detached and either Udarnik is in fire state or
		// isFireBack is set.
		SR3MPrikladObj.unsetTouchingLayer (!VSSRoot.isFlipped && SR3MPrikladObj.state == SR3MPriklad.State.closed);
		ZatvornayaRama.unsetTouchingLayer (ZatvornayaRama.state != VSSZatvornayaRama.State.detached && (Udarnik.state == VSSUdarnik.State.fire || ZatvornayaRama.isFireBack));
	}

	/// <summary>
	/// True only when all nine listed parts are on at once; the frame counts in any of its three
	/// attached states, and Udarnik counts as attached or vzvod. Predohranitel and the two parts
	/// registered in Start are not looked at.
	/// </summary>
	protected override bool CheckAllAttached() {
		if (Magazin.state == VSSMagazin.State.attached &&
		    Cevio.state == VSSCevio.State.attached &&
		    Krishka.state == VSSKrishka.State.attached &&
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
		    GazTube.state == VSSGazTube.State.attached &&
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked ||ZatvornayaRama.state == VSSZatvornayaRama.State.attached_reload) &&
		    Zatvor.state == VSSZatvor.State.attached &&
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
		    (Udarnik.state == VSSUdarnik.State.attached || Udarnik.state == VSSUdarnik.State.vzvod)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Unlike CheckAllAttached there are no alternative states: each of the nine listed parts must
	/// be exactly detached.
	/// </summary>
	protected override bool CheckAllDetached() {
		if (Magazin.state == VSSMagazin.State.detached &&
		    Cevio.state == VSSCevio.State.detached &&
		    Krishka.state == VSSKrishka.State.detached &&
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
		    GazTube.state == VSSGazTube.State.detached &&
		    ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
		    Zatvor.state == VSSZatvor.State.detached &&
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
		    Udarnik.state == VSSUdarnik.State.detached) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Steps 5 and above are shifted down by two before the base class sees them, while 1 to 4 pass
	/// unchanged. So 5 arrives as 3, 6 as 4 and 10 as 8, which means 3 and 5 reach the base as the
	/// same number.
	/// </summary>
	public override void moveDetachingProgress(int step) {
		if (step >= 5) {
			step-=2;
		}
		base.moveDetachingProgress (step);
	}
	/// <summary>
	/// Returns whether the parts match the snapshot for the given step, and any step outside 1 to
	/// 10 gives false. Steps 1 and 2 are alternative starts that both need only the magazine out:
	/// step 1 applies when Udarnik has fired zero times, and step 2 when it has fired and
	/// BulletEmmiter is emmited. At most one of the two holds at a time.
	/// </summary>
	protected override bool checkDetachingProgress(int step) {
		if (step == 1 && Magazin.state == VSSMagazin.State.detached && Udarnik.FireCount == 0 && Krishka.state == VSSKrishka.State.attached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached && Udarnik.state == VSSUdarnik.State.attached && ZatvornayaRama.state == VSSZatvornayaRama.State.attached && Zatvor.state == VSSZatvor.State.attached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached) {
			return true;
		}
		if (step == 2 && Magazin.state == VSSMagazin.State.detached && Udarnik.FireCount > 0 && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited && Krishka.state == VSSKrishka.State.attached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached && Udarnik.state == VSSUdarnik.State.attached && ZatvornayaRama.state == VSSZatvornayaRama.State.attached && Zatvor.state == VSSZatvor.State.attached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached) {
			return true;
		}
		// From step 3 on, each step adds one detached part in this order: Krishka, PrujinaVozvrat,
		// PrujinaBoevaya, Udarnik, ZatvornayaRama, Zatvor, Cevio, GazTube. Every step also needs
		// BulletEmmiter emmited. Udarnik may be attached or vzvod at steps 3 and 4, but only
		// attached at step 5.
		if (step == 3 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached && (Udarnik.state == VSSUdarnik.State.attached || Udarnik.state == VSSUdarnik.State.vzvod) && ZatvornayaRama.state == VSSZatvornayaRama.State.attached && Zatvor.state == VSSZatvor.State.attached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 4 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached && (Udarnik.state == VSSUdarnik.State.attached || Udarnik.state == VSSUdarnik.State.vzvod) && ZatvornayaRama.state == VSSZatvornayaRama.State.attached && Zatvor.state == VSSZatvor.State.attached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 5 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.attached && ZatvornayaRama.state == VSSZatvornayaRama.State.attached && Zatvor.state == VSSZatvor.State.attached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		// Step 6 accepts the frame in any state except detached; step 7 then needs it fully
		// detached.
		if (step == 6 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.detached && ZatvornayaRama.state != VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.attached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 7 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.detached && ZatvornayaRama.state == VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.attached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 8 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.detached && ZatvornayaRama.state == VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.detached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 9 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.detached && ZatvornayaRama.state == VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.detached && Cevio.state == VSSCevio.State.detached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		// Step 10 is the fully stripped state: the same nine detached parts as CheckAllDetached,
		// plus the BulletEmmiter condition.
		if (step == 10 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.detached && ZatvornayaRama.state == VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.detached && Cevio.state == VSSCevio.State.detached && GazTube.state == VSSGazTube.State.detached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// An incoming 13 becomes 10; any other step from 2 up drops by one, and 1 or less passes as
	/// is. Example: 2 becomes 1, 9 becomes 8, and both 11 and 13 become 10.
	/// </summary>
	public override void moveAttachingProgress(int step) {
		if (step == 13) {
			step = 10;
		} else
		if (step >= 2) {
			step--;
		}
		base.moveAttachingProgress(step);
	}
	/// <summary>
	/// The snapshots run the detach order backwards. Step 1 has only GazTube on, then Cevio,
	/// Zatvor, ZatvornayaRama, Udarnik, PrujinaBoevaya, PrujinaVozvrat and Krishka are added one
	/// per step. Every step keeps the magazine out until step 10 and requires BulletEmmiter
	/// emmited, and steps outside 1 to 10 give false.
	/// </summary>
	protected override bool checkAttachingProgress(int step) {
		if (step == 1 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.detached && ZatvornayaRama.state == VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.detached && Cevio.state == VSSCevio.State.detached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 2 && Magazin.state == VSSMagazin.State.detached && Krishka.state == VSSKrishka.State.detached && PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && Udarnik.state == VSSUdarnik.State.detached && ZatvornayaRama.state == VSSZatvornayaRama.State.detached && Zatvor.state == VSSZatvor.State.detached && Cevio.state == VSSCevio.State.attached && GazTube.state == VSSGazTube.State.attached && BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 3 &&
		    Magazin.state == VSSMagazin.State.detached && 
		    Krishka.state == VSSKrishka.State.detached && 
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && 
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && 
		    Udarnik.state == VSSUdarnik.State.detached && 
		    ZatvornayaRama.state == VSSZatvornayaRama.State.detached && 
		    Zatvor.state == VSSZatvor.State.attached && 
		    Cevio.state == VSSCevio.State.attached && 
		    GazTube.state == VSSGazTube.State.attached && 
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		// Here and in every later step the frame may be attached or attached_blocked, but not
		// attached_reload, which CheckAllAttached does accept.
		if (step == 4 &&
		    Magazin.state == VSSMagazin.State.detached &&
		    Krishka.state == VSSKrishka.State.detached &&
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
		    Udarnik.state == VSSUdarnik.State.detached &&
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
		    Zatvor.state == VSSZatvor.State.attached &&
		    Cevio.state == VSSCevio.State.attached &&
		    GazTube.state == VSSGazTube.State.attached &&
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		// Udarnik must be exactly preattached at step 5; from step 6 on it may be in any state
		// other than detached.
		if (step == 5 &&
		    Magazin.state == VSSMagazin.State.detached && 
		    Krishka.state == VSSKrishka.State.detached && 
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && 
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached && 
		    Udarnik.state == VSSUdarnik.State.preattached && 
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) && 
		    Zatvor.state == VSSZatvor.State.attached && 
		    Cevio.state == VSSCevio.State.attached && 
		    GazTube.state == VSSGazTube.State.attached && 
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 6 &&
		    Magazin.state == VSSMagazin.State.detached &&
		    Krishka.state == VSSKrishka.State.detached &&
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
		    Udarnik.state != VSSUdarnik.State.detached &&
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
		    Zatvor.state == VSSZatvor.State.attached &&
		    Cevio.state == VSSCevio.State.attached &&
		    GazTube.state == VSSGazTube.State.attached &&
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 7 && 
		    Magazin.state == VSSMagazin.State.detached && 
		    Krishka.state == VSSKrishka.State.detached && 
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached && 
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached && 
		    Udarnik.state != VSSUdarnik.State.detached && 
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) && 
		    Zatvor.state == VSSZatvor.State.attached && 
		    Cevio.state == VSSCevio.State.attached && 
		    GazTube.state == VSSGazTube.State.attached && 
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		if (step == 8 && 
		    Magazin.state == VSSMagazin.State.detached && 
		    Krishka.state == VSSKrishka.State.attached && 
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached && 
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached && 
		    Udarnik.state != VSSUdarnik.State.detached && 
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) && 
		    Zatvor.state == VSSZatvor.State.attached && 
		    Cevio.state == VSSCevio.State.attached && 
		    GazTube.state == VSSGazTube.State.attached && 
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		// Step 9 adds no part but requires Predohranitel in hold and Udarnik in any state except
		// vzvod.
		if (step == 9 && 
		    Magazin.state == VSSMagazin.State.detached && 
		    Predohranitel.state == VSSPredohranitel.State.hold && 
		    Krishka.state == VSSKrishka.State.attached && 
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached && 
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached && 
		    Udarnik.state != VSSUdarnik.State.vzvod && 
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) && 
		    Zatvor.state == VSSZatvor.State.attached && 
		    Cevio.state == VSSCevio.State.attached && 
		    GazTube.state == VSSGazTube.State.attached && 
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		// Step 10 is step 9 with the magazine attached, and Udarnik must be neither detached nor
		// vzvod.
		if (step == 10 &&
		    Magazin.state == VSSMagazin.State.attached &&
		    Predohranitel.state == VSSPredohranitel.State.hold &&
		    Krishka.state == VSSKrishka.State.attached &&
		    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
		    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
		    Udarnik.state != VSSUdarnik.State.detached &&
		    Udarnik.state != VSSUdarnik.State.vzvod &&
		    (ZatvornayaRama.state == VSSZatvornayaRama.State.attached || ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
		    Zatvor.state == VSSZatvor.State.attached &&
		    Cevio.state == VSSCevio.State.attached &&
		    GazTube.state == VSSGazTube.State.attached &&
		    BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited) {
			return true;
		}
		return false;
	}



}
}
