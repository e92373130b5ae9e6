/*
 * Holds every part of the pistol model and judges from their state enums whether the gun is fully
 * assembled, fully stripped, or at a given tutorial step. Start sets the winning step counts and
 * fills the inherited details list before the base start runs. StartGame loads the magazine
 * according to the chosen mode. For step n, the detaching and attaching checks describe the state
 * reached after clip n-1 of m1911AnimCtrl, so the two files have to change together.
 * ToggleTransparent swaps materials on eight renderers across three transparency levels.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m1911GameCtrl : GameController
	{
		public Material solidMaterial;
		public Material transparentMaterial;
		
		/// <summary>
		/// The frame root is the first entry in details and one of the eight renderers that
		/// ToggleTransparent changes.
		/// </summary>
		public RootDetail M1911A1_frame;
		
		public m1911MagazineCatch magazineCatchObj;
		public m1911Hammer hammerObj;
		public m1911Magazine magazineObj;
		public M1911_Trigger triggerObj;
		public m1911Safety safetyObj;
		public m1911Sear searObj;
		public m1911Disconnector disconnectorObj;
		public m1911FiringPin firingPinObj;
		public m1911Slide slideObj;
		public m1911Barrel barrelObj;
		public m1911SlideStop slideStopObj;
		public m1911BarrelBushing barrelBushingObj;
		public m1911MagazineFollower magFollowerObj;
		
		/// <summary>
		/// The emitter's state, zatvor or emmited, is part of every detaching and attaching check.
		/// No check reads the frame, catch, hammer, trigger, safety, sear, disconnector, firing
		/// pin, follower or BulletFiredObj.
		/// </summary>
		public m1911BulletEmmiter BulletEmmiterObj;
		public m1911BulletFired BulletFiredObj;
		
		
		public m1911RecoilGuide recoilGuideObj;
		public m1911RecoilPlug recoilPlugObj;
		public m1911RecoilSpring recoilSpringObj;

		// Use this for initialization
		public override void Start()
		{
			// These values match the highest step each progress check handles: attaching runs from
			// 1 to 8 and detaching from 1 to 9. Raising either one without adding a matching
			// branch leaves a step that can never return true.
			attach_towin_step = 8;
			detach_towin_step = 9;

			// All nineteen parts go into details before base.Start() is called, so the base start
			// sees the full list.
			details.Add (M1911A1_frame);
			details.Add (magazineCatchObj);
			details.Add (magazineObj);
			details.Add (disconnectorObj);
			details.Add (triggerObj);
			details.Add (safetyObj);
			details.Add (searObj);
			details.Add (hammerObj);
			details.Add (firingPinObj);
			details.Add (slideObj);
			details.Add (barrelObj);
			details.Add (slideStopObj);
			details.Add (barrelBushingObj);
			details.Add (magFollowerObj);
			details.Add (BulletEmmiterObj);
			details.Add (BulletFiredObj);
			details.Add (recoilGuideObj);
			details.Add (recoilPlugObj);
			details.Add (recoilSpringObj);
			base.Start ();
		}

		public override void StartGame(GameMode mode)
		{
			base.StartGame (mode);
				
			// Firing mode fills the magazine to MAX_AMMO and refills it whenever it is taken out.
			// The attaching modes load one round and never refill.
			if (gameMode == GameMode.firing) {
				magazineObj.isReloadOnDetach = true;
				magazineObj.reloadBullets(magazineObj.MAX_AMMO);
			} else if (gameMode == GameMode.attaching || gameMode == GameMode.tutorial_attach) {
				this.magazineObj.isReloadOnDetach = false;
				this.magazineObj.reloadBullets(1);
			} else {
				// Any other mode calls OnZatvor before loading one round. Detaching step 1 below
				// expects the emitter in BulletEmmiter.State.zatvor, and every later step expects
				// emmited.
				BulletEmmiterObj.OnZatvor();
				this.magazineObj.isReloadOnDetach = false;
				this.magazineObj.reloadBullets(1);
			}
		}
		
		protected override void unsetTouchingLayers()
		{
			// Each part gets true when it is not detached and at least one part it sits against is
			// still in place. For example, the barrel gets false when the bushing, recoil guide,
			// slide stop and slide are all detached, but gets true when only the slide is still
			// on.
			barrelObj.unsetTouchingLayer ((barrelObj.state != m1911Barrel.State.detached) && ( barrelBushingObj.state != m1911BarrelBushing.State.detached|| recoilGuideObj.state != m1911RecoilGuide.State.detached || slideStopObj.state != m1911SlideStop.State.detached || slideObj.state != m1911Slide.State.detached));
			
			// The bushing counts the slide only in attached_without_barrel or attached_stoper, and
			// counts the plug only in preattached or predetached. A slide in attached_with_barrel
			// on its own therefore gives false.
			barrelBushingObj.unsetTouchingLayer ((barrelBushingObj.state != m1911BarrelBushing.State.detached) && (slideObj.state==m1911Slide.State.attached_without_barrel || slideObj.state==m1911Slide.State.attached_stoper || recoilPlugObj.state==m1911RecoilPlug.State.preattached || recoilPlugObj.state==m1911RecoilPlug.State.predetached));
			// The rest form a chain: the guide depends on the slide, the spring on the guide, and
			// the plug on the bushing being fully attached.
			recoilGuideObj.unsetTouchingLayer ((recoilGuideObj.state != m1911RecoilGuide.State.detached) && slideObj.state != m1911Slide.State.detached);
			recoilSpringObj.unsetTouchingLayer ((recoilSpringObj.state != m1911RecoilSpring.State.detached) && recoilGuideObj.state != m1911RecoilGuide.State.detached);
			recoilPlugObj.unsetTouchingLayer ((recoilPlugObj.state != m1911RecoilPlug.State.detached) && (barrelBushingObj.state == m1911BarrelBushing.State.attached));
			
		}
		
		protected override bool CheckAllAttached()
		{
			// The slide and slide stop may be in any state except detached or predetached, while
			// the other six named parts must match one exact state. The emitter and every part not
			// named here have no effect on the result.
			if ((slideObj.state != m1911Slide.State.detached && slideObj.state != m1911Slide.State.predetached) && (slideStopObj.state != m1911SlideStop.State.detached && slideStopObj.state != m1911SlideStop.State.predetached) && barrelObj.state == m1911Barrel.State.attached_move && barrelBushingObj.state == m1911BarrelBushing.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && recoilPlugObj.state == m1911RecoilPlug.State.attached && magazineObj.state == m1911Magazine.State.attached)
			{
				return true;
			}
			return false;
		}
		
		protected override bool CheckAllDetached()
		{
			
			// All eight parts must be exactly detached. A part left in predetached therefore makes
			// both this check and CheckAllAttached return false.
			if (slideObj.state == m1911Slide.State.detached && slideStopObj.state == m1911SlideStop.State.detached && barrelObj.state == m1911Barrel.State.detached && barrelBushingObj.state == m1911BarrelBushing.State.detached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.detached && magazineObj.state == m1911Magazine.State.detached)
			{
				return true;
			}
			return false;
		}
		
		protected override bool checkDetachingProgress(int  step)
		{
			// Returns true only when step is one of 1 to 9 and every listed part matches; any
			// other step gives false. Step n asks for the state left after clip n-1, so step 1
			// wants the magazine out of an otherwise assembled gun with the emitter in zatvor, as
			// after m1911a1_dis_mag.
			if (step == 1 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.zatvor && barrelBushingObj.state == m1911BarrelBushing.State.attached && slideStopObj.state == m1911SlideStop.State.not_pushed_by_mag && slideObj.state == m1911Slide.State.attached_with_barrel && recoilPlugObj.state == m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelObj.state == m1911Barrel.State.attached_move) {
				return true;
			}
			// From step 2 on, the emitter must be emmited. The slide may then be in any state
			// except detached or predetached, rather than exactly attached_with_barrel.
			if (step == 2 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && barrelBushingObj.state == m1911BarrelBushing.State.attached && slideStopObj.state == m1911SlideStop.State.not_pushed_by_mag && (slideObj.state != m1911Slide.State.detached && slideObj.state != m1911Slide.State.predetached) && recoilPlugObj.state == m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelObj.state == m1911Barrel.State.attached_move) {
				return true;
			}
			// The bushing changes to attached_removing_spring, and the plug may be in any state
			// except attached, which matches m1911a1_dis_plug.
			if (step == 3 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && slideStopObj.state == m1911SlideStop.State.not_pushed_by_mag && (slideObj.state != m1911Slide.State.detached && slideObj.state != m1911Slide.State.predetached) && recoilPlugObj.state != m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelObj.state == m1911Barrel.State.attached_move) {
				return true;
			}
			// The slide stop is out, the slide may now be predetached, and the barrel must still
			// be neither detached nor predetached.
			if (step == 4 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state != m1911Slide.State.detached && recoilPlugObj.state != m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// The slide is fully detached, while the guide and spring are still attached, which
			// matches m1911a1_dis_slide.
			if (step == 5 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state != m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// The plug and guide are detached here, and the bushing is not checked again until
			// step 8.
			if (step == 6 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.detached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.attached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// Only the spring changes, to detached.
			if (step == 7 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.detached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.detached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// The bushing is detached while the barrel is still in place.
			if (step == 8 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && barrelBushingObj.state == m1911BarrelBushing.State.detached && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.detached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.detached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// Every part is detached: the same eight states CheckAllDetached requires, plus the
			// emitter in emmited.
			if (step == 9 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && barrelBushingObj.state == m1911BarrelBushing.State.detached && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.detached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.detached && barrelObj.state == m1911Barrel.State.detached) {
				return true;
			}
			return false;
		}
		
		protected override bool checkAttachingProgress(int  step)
		{
			// Attaching uses the same scheme in reverse. Step 1 expects everything out except the
			// barrel, which must be neither detached nor predetached, as after m1911a1_ass_barrel.
			// The magazine stays detached until step 8.
			if (step == 1 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && barrelBushingObj.state == m1911BarrelBushing.State.detached && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state != m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.detached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// The bushing reaches attached_removing_spring, and the plug only has to be in some
			// state other than attached.
			if (step == 2 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state != m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.detached && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// The spring attaches before the guide, which reaches attached_on_slide at step 4.
			if (step == 3 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state != m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.detached && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			if (step == 4 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state == m1911Slide.State.detached && recoilPlugObj.state != m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// Step 5 accepts the slide in any state except detached and does not check the plug at
			// all.
			if (step == 5 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && slideStopObj.state == m1911SlideStop.State.detached && slideObj.state != m1911Slide.State.detached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// The slide stop must now be in any state except detached or predetached.
			if (step == 6 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && (slideStopObj.state != m1911SlideStop.State.detached && slideStopObj.state != m1911SlideStop.State.predetached) && slideObj.state != m1911Slide.State.detached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelBushingObj.state == m1911BarrelBushing.State.attached_removing_spring && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// The plug is attached, and the bushing moves from attached_removing_spring to
			// attached.
			if (step == 7 && magazineObj.state == m1911Magazine.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && (slideStopObj.state != m1911SlideStop.State.detached && slideStopObj.state != m1911SlideStop.State.predetached) && slideObj.state != m1911Slide.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelBushingObj.state == m1911BarrelBushing.State.attached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			// This is the same as step 7 but with the magazine attached. It is looser than
			// CheckAllAttached, which also rules out a predetached slide and wants the barrel
			// exactly in attached_move.
			if (step == 8 && magazineObj.state == m1911Magazine.State.attached && BulletEmmiterObj.state == BulletEmmiter.State.emmited && (slideStopObj.state != m1911SlideStop.State.detached && slideStopObj.state != m1911SlideStop.State.predetached) && slideObj.state != m1911Slide.State.detached && recoilPlugObj.state == m1911RecoilPlug.State.attached && recoilGuideObj.state == m1911RecoilGuide.State.attached_on_slide && recoilSpringObj.state == m1911RecoilSpring.State.attached && barrelBushingObj.state == m1911BarrelBushing.State.attached && (barrelObj.state != m1911Barrel.State.detached && barrelObj.state != m1911Barrel.State.predetached)) {
				return true;
			}
			return false;
		}

		public override void ToggleTransparent()
		{
			base.ToggleTransparent ();
			
			// transparentLevel is read after base.ToggleTransparent() returns. Level 0 makes all
			// eight listed renderers solid, including the barrel link reached through barrelObj.
			// Level 1 makes only the frame and slide transparent, and level 2 makes all eight
			// transparent. Any other level leaves every material as it was.
			if (transparentLevel == 0) {
				M1911A1_frame.GetComponent<Renderer>().material = solidMaterial;
				safetyObj.GetComponent<Renderer>().material = solidMaterial;
				slideObj.GetComponent<Renderer>().material = solidMaterial;
				slideStopObj.GetComponent<Renderer>().material = solidMaterial;
				barrelObj.GetComponent<Renderer>().material = solidMaterial;
				barrelObj.BarrelLinkObj.GetComponent<Renderer>().material = solidMaterial;
				magazineObj.GetComponent<Renderer>().material = solidMaterial;
				recoilPlugObj.GetComponent<Renderer>().material = solidMaterial;
			}
			
			if (transparentLevel == 1) {
				M1911A1_frame.GetComponent<Renderer>().material = transparentMaterial;
				safetyObj.GetComponent<Renderer>().material = solidMaterial;
				slideObj.GetComponent<Renderer>().material = transparentMaterial;
				slideStopObj.GetComponent<Renderer>().material = solidMaterial;
				barrelObj.GetComponent<Renderer>().material = solidMaterial;
				barrelObj.BarrelLinkObj.GetComponent<Renderer>().material = solidMaterial;
				magazineObj.GetComponent<Renderer>().material = solidMaterial;
				recoilPlugObj.GetComponent<Renderer>().material = solidMaterial;
			}
			
			if (transparentLevel == 2) {
				M1911A1_frame.GetComponent<Renderer>().material = transparentMaterial;
				safetyObj.GetComponent<Renderer>().material = transparentMaterial;
				slideObj.GetComponent<Renderer>().material = transparentMaterial;
				slideStopObj.GetComponent<Renderer>().material = transparentMaterial;
				barrelObj.GetComponent<Renderer>().material = transparentMaterial;
				barrelObj.BarrelLinkObj.GetComponent<Renderer>().material = transparentMaterial;
				magazineObj.GetComponent<Renderer>().material = transparentMaterial;
				recoilPlugObj.GetComponent<Renderer>().material = transparentMaterial;
			}
		}
	}
}
