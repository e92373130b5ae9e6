/*
 * Coordinates one weapon scene. Start registers the details and sets eight steps for both
 * disassembly and assembly before the base Start runs. StartGame loads the magazine and chamber
 * for the chosen mode, and shows the silencer and optics only when firing with the accessory
 * achievement unlocked. The check overrides read the state fields of the shared detail references
 * to report full assembly, full disassembly and whether a numbered guided step has been reached.
 * ToggleTransparent swaps materials for each transparency level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts;

namespace Assets.Scripts
{
	public class pp19GameCtrl : GameController
	{
		/// <summary>
		/// Static reference assigned in Start, so it stays null until Start has run.
		/// </summary>
		public static pp19GameCtrl instance;
		
		/// <summary>
		/// Materials that ToggleTransparent swaps onto renderers. The silencer has its own solid
		/// material but shares transparentMaterial at level 2.
		/// </summary>
		public Material solidMaterial;
		public Material transparentMaterial;
		public Material solidSilencerMaterial;
		
		public RootDetail pp19Rama;
		public ak74_USM ak74USMObj;
		public pp19Slider pp19SliderObj;
		public pp19FirePin pp19FirePinObj;
		public pp19Stock pp19StockObj;
		public pp19Muzzle pp19MuzzleObj;
		/// <summary>
		/// The silencer reuses the muzzle type, so its state uses pp19Muzzle.State values. In the
		/// attach checks, either it or the plain muzzle being attached counts as a fitted muzzle.
		/// </summary>
		public pp19Muzzle pp19SilencerObj;
		public pp19Optics pp19OpticsObj;
		public Zashyolka akMagLockObj;
		public pp19Magazine pp19MagazineObj;
		public pp19HandGuard pp19HandGuardObj;
		public pp19HandGuardLock pp19HandGuardLockObj;
		public pp19RecoilSpring pp19RecoilObj;
		public pp19RecieverCloser pp19RecieverCloserObj;
		public pp19BulletEmmiter pp19BulletEmmiterObj;
		public BulletFired pp19BulletFiredObj;

		/// <summary>
		/// Plain objects used only for material swaps. They are not added to details.
		/// </summary>
		public GameObject pp19SeparatorObj;
		public GameObject pp19RecieverObj;
		public GameObject pp19BarrelObj;
		public GameObject pp19SelectorFlagObj;

		public override void Start()
		{
			instance = this;
			// Both counts are eight, while the progress checks below match only steps 1 to 7 and
			// return false for any other number.
			attach_towin_step = 8;
			detach_towin_step = 8;
			
			// All sixteen details are added before base.Start runs, so anything base.Start does
			// with details finds the full list.
			details.Add(pp19Rama);
			details.Add(ak74USMObj);
			details.Add(pp19SliderObj);
			details.Add(pp19FirePinObj);
			details.Add(pp19StockObj);
			details.Add(pp19MuzzleObj);
			details.Add(pp19SilencerObj);
			details.Add(pp19OpticsObj);
			details.Add(akMagLockObj);
			details.Add(pp19MagazineObj);
			details.Add(pp19HandGuardObj);
			details.Add(pp19HandGuardLockObj);
			details.Add(pp19RecoilObj);
			details.Add(pp19RecieverCloserObj);
			details.Add(pp19BulletEmmiterObj);
			details.Add(pp19BulletFiredObj);
			
			base.Start();
		}
		
		public override void StartGame(GameController.GameMode mode)
		{
			// After the base call, the mode is read through gameMode rather than from the
			// parameter.
			base.StartGame (mode);
			
			// In firing mode the magazine reloads when detached and is refilled completely. Every
			// other mode turns reload-on-detach off and loads it with one round.
			if (gameMode == GameController.GameMode.firing)
			{
				pp19MagazineObj.isReloadOnDetach = true;
				pp19MagazineObj.pp19MagazineBulletsObj.ReloadAll();
			}
			else
			{
				// OnZatvor is skipped only in the attaching and tutorial_attach modes. All other
				// non-firing modes call it.
				if ((gameMode != GameController.GameMode.attaching) && (gameMode != GameController.GameMode.tutorial_attach))
					pp19BulletEmmiterObj.OnZatvor();
				pp19MagazineObj.isReloadOnDetach = false;
				pp19MagazineObj.pp19MagazineBulletsObj.Reload(1);
			}
			
			// Both accessories share one condition. They are hidden in every non-firing mode, even
			// when the achievement is unlocked.
			pp19SilencerObj.gameObject.SetActive(gameMode == GameController.GameMode.firing && AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isPP19Acessory).isUnlocked);
			pp19OpticsObj.gameObject.SetActive(gameMode == GameController.GameMode.firing && AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isPP19Acessory).isUnlocked);
		}

		protected override void unsetTouchingLayers ()
		{
			// Each detail gets a flag built from current states. The stock's flag is set when the
			// frame is unflipped and the stock closed. The recoil spring's is set while neither it
			// nor the closer is detached. The slider's is set while it is attached in any form and
			// isFireBack holds.
			pp19StockObj.unsetTouchingLayer (!pp19Rama.isFlipped && pp19StockObj.state == pp19Stock.State.closed);
			pp19RecoilObj.unsetTouchingLayer (pp19RecoilObj.state != pp19RecoilSpring.State.detached && pp19RecieverCloserObj.state != pp19RecieverCloser.State.detached);
			pp19SliderObj.unsetTouchingLayer (pp19SliderObj.state != pp19Slider.State.detached && pp19SliderObj.isFireBack);
		}
		
		protected override bool CheckAllAttached ()
		{
			// Returns false at the first part not in place. The slider counts as attached in
			// either attached or attached_reload. The stock, optics, hand guard lock, magazine
			// lock and trigger group are not checked here.
			if (pp19MagazineObj.state != pp19Magazine.State.attached)		return false;
			// Fails only when neither muzzle piece is attached, so the bare muzzle alone passes.
			if (pp19SilencerObj.state != pp19Muzzle.State.attached &&
			    pp19MuzzleObj.state != pp19Muzzle.State.attached)			return false;
			if (pp19HandGuardObj.state != pp19HandGuard.State.attached)		return false;
			if (pp19SliderObj.state != pp19Slider.State.attached &&
			    pp19SliderObj.state != pp19Slider.State.attached_reload)	return false;
			if (pp19RecoilObj.state != pp19RecoilSpring.State.attached)		return false;
			if (pp19RecieverCloserObj.state != pp19RecieverCloser.State.attached)	return false;

			return true;
		}
		
		protected override bool CheckAllDetached ()
		{
			// Unlike the attach check, both the silencer and the muzzle must be detached here. The
			// slider must be exactly detached, not attached_reload.
			if (pp19MagazineObj.state != pp19Magazine.State.detached)		return false;
			if (pp19SilencerObj.state != pp19Muzzle.State.detached)			return false;
			if (pp19MuzzleObj.state != pp19Muzzle.State.detached)			return false;
			if (pp19HandGuardObj.state != pp19HandGuard.State.detached)		return false;
			if (pp19SliderObj.state != pp19Slider.State.detached)			return false;
			if (pp19RecoilObj.state != pp19RecoilSpring.State.detached)		return false;
			if (pp19RecieverCloserObj.state != pp19RecieverCloser.State.detached)	return false;

			return true;
		}
		
		protected override bool checkDetachingProgress (int step)
		{
			// Each step matches a full snapshot of part states rather than the latest change
			// alone. A step is reached only when everything before it is done and nothing after it
			// has started. For example, removing the closer before the muzzle fails step 3, which
			// still needs the closer attached. Step 1 needs the magazine out, the emitter in
			// zatvor and everything else on.
			if (step == 1 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.zatvor &&
			    (pp19SilencerObj.state == pp19Muzzle.State.attached ||
			 	pp19MuzzleObj.state == pp19Muzzle.State.attached) &&
				pp19HandGuardObj.state == pp19HandGuard.State.attached &&
				(pp19SliderObj.state == pp19Slider.State.attached ||
				pp19SliderObj.state == pp19Slider.State.attached_reload) &&
				pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
				pp19RecieverCloserObj.state == pp19RecieverCloser.State.attached)			
				return true;
			
			// Step 2 adds the emitter in emmited and the hammer in onRelease. All other parts stay
			// as in step 1.
			if (step == 2 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    ak74USMObj.ak74HammerObj.state == ak74_hammer.State.onRelease &&
			    (pp19SilencerObj.state == pp19Muzzle.State.attached ||
			 	pp19MuzzleObj.state == pp19Muzzle.State.attached) &&
				pp19HandGuardObj.state == pp19HandGuard.State.attached &&
				(pp19SliderObj.state == pp19Slider.State.attached ||
				pp19SliderObj.state == pp19Slider.State.attached_reload) &&
				pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
				pp19RecieverCloserObj.state == pp19RecieverCloser.State.attached)			
				return true;

			// Step 3 needs both muzzle pieces off. From here on the hammer is no longer tested.
			if (step == 3 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached &&
				(pp19SliderObj.state == pp19Slider.State.attached ||
				pp19SliderObj.state == pp19Slider.State.attached_reload) &&
				pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
				pp19RecieverCloserObj.state == pp19RecieverCloser.State.attached)			
				return true;
			
			// Step 4: the receiver closer is off, and the recoil spring, slider and hand guard are
			// still on.
			if (step == 4 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.detached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
				(pp19SliderObj.state == pp19Slider.State.attached ||
				pp19SliderObj.state == pp19Slider.State.attached_reload) &&
				pp19HandGuardObj.state == pp19HandGuard.State.attached)	
				return true;

			// Step 5: the recoil spring is also off.
			if (step == 5 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.detached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.detached &&
				(pp19SliderObj.state == pp19Slider.State.attached ||
				pp19SliderObj.state == pp19Slider.State.attached_reload) &&
				pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;
			
			// Step 6 needs the slider fully detached, not just moved to attached_reload.
			if (step == 6 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.detached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.detached &&
			    pp19SliderObj.state == pp19Slider.State.detached &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;

			// Step 7: the hand guard is off too, which matches the same set that CheckAllDetached
			// requires.
			if (step == 7 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.detached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.detached &&
			    pp19SliderObj.state == pp19Slider.State.detached &&
			    pp19HandGuardObj.state == pp19HandGuard.State.detached)
				return true;

			return false;
		}

		protected override bool checkAttachingProgress (int step)
		{
			// Step 1 is the same snapshot as detaching step 6: the hand guard is on and every
			// other listed part is off.
			if (step == 1 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.detached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.detached &&
			    pp19SliderObj.state == pp19Slider.State.detached &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;

			// Step 2: the slider is on in either attached state. The recoil spring goes on next at
			// step 3, then the closer at step 4.
			if (step == 2 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.detached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.detached &&
			    (pp19SliderObj.state == pp19Slider.State.attached_reload ||
			   	 pp19SliderObj.state == pp19Slider.State.attached) &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;			

			if (step == 3 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.detached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
			    (pp19SliderObj.state == pp19Slider.State.attached_reload ||
			   	 pp19SliderObj.state == pp19Slider.State.attached) &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;

			if (step == 4 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.attached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
			    (pp19SliderObj.state == pp19Slider.State.attached_reload ||
			   	 pp19SliderObj.state == pp19Slider.State.attached) &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;

			// From step 5 on, the selector must be in hold and the hammer in onRelease. These are
			// set before the muzzle goes back on at step 6.
			if (step == 5 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    ak74USMObj.ak74SelectorObj.state == ak74_selector.State.hold &&
			    ak74USMObj.ak74HammerObj.state == ak74_hammer.State.onRelease &&
			    pp19SilencerObj.state == pp19Muzzle.State.detached &&
			    pp19MuzzleObj.state == pp19Muzzle.State.detached &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.attached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
			    (pp19SliderObj.state == pp19Slider.State.attached_reload ||
			   	 pp19SliderObj.state == pp19Slider.State.attached) &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;

			if (step == 6 &&
			    pp19MagazineObj.state == pp19Magazine.State.detached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    ak74USMObj.ak74SelectorObj.state == ak74_selector.State.hold &&
			    ak74USMObj.ak74HammerObj.state == ak74_hammer.State.onRelease &&
			    (pp19SilencerObj.state == pp19Muzzle.State.attached ||
			    pp19MuzzleObj.state == pp19Muzzle.State.attached) &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.attached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
			    (pp19SliderObj.state == pp19Slider.State.attached_reload ||
			   	 pp19SliderObj.state == pp19Slider.State.attached) &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;

			// Final step: the magazine is attached and everything else is on. The emitter must
			// still report emmited.
			if (step == 7 &&
			    pp19MagazineObj.state == pp19Magazine.State.attached &&
			    pp19BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
			    ak74USMObj.ak74SelectorObj.state == ak74_selector.State.hold &&
			    ak74USMObj.ak74HammerObj.state == ak74_hammer.State.onRelease &&
			    (pp19SilencerObj.state == pp19Muzzle.State.attached ||
			    pp19MuzzleObj.state == pp19Muzzle.State.attached) &&
			    pp19RecieverCloserObj.state == pp19RecieverCloser.State.attached &&
			    pp19RecoilObj.state == pp19RecoilSpring.State.attached &&
			    (pp19SliderObj.state == pp19Slider.State.attached_reload ||
			   	 pp19SliderObj.state == pp19Slider.State.attached) &&
			    pp19HandGuardObj.state == pp19HandGuard.State.attached)
				return true;
			
			return false;
		}
		
		/// <summary>
		/// Reads transparentLevel after the base call. Level 0 makes everything solid. Level 1
		/// makes the receiver, magazine, hand guard, its lock and the closer transparent. Level 2
		/// makes everything transparent. Any other level leaves the materials unchanged.
		/// </summary>
		public override void ToggleTransparent ()
		{
			base.ToggleTransparent ();
			if (transparentLevel == 0)
			{
				pp19SliderObj.GetComponent<Renderer>().material = solidMaterial;
				pp19RecieverObj.GetComponent<Renderer>().material = solidMaterial;
				pp19BarrelObj.GetComponent<Renderer>().material = solidMaterial;
				pp19SelectorFlagObj.GetComponent<Renderer>().material = solidMaterial;
				// The silencer keeps its own solid material at both level 0 and level 1.
				pp19SilencerObj.GetComponent<Renderer>().material = solidSilencerMaterial;
				pp19MagazineObj.GetComponent<Renderer>().material = solidMaterial;
				pp19HandGuardObj.GetComponent<Renderer>().material = solidMaterial;
				pp19HandGuardLockObj.GetComponent<Renderer>().material = solidMaterial;
				pp19RecieverCloserObj.GetComponent<Renderer>().material = solidMaterial;
				pp19SeparatorObj.GetComponent<Renderer>().material = solidMaterial;
			}
			if (transparentLevel == 1)
			{
				pp19SliderObj.GetComponent<Renderer>().material = solidMaterial;
				pp19RecieverObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19BarrelObj.GetComponent<Renderer>().material = solidMaterial;
				pp19SelectorFlagObj.GetComponent<Renderer>().material = solidMaterial;
				pp19SilencerObj.GetComponent<Renderer>().material = solidSilencerMaterial;
				pp19MagazineObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19HandGuardObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19HandGuardLockObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19RecieverCloserObj.GetComponent<Renderer>().material = transparentMaterial;
				// The slider, barrel, selector flag and separator stay solid at level 1, so the
				// moving parts show through the transparent shell.
				pp19SeparatorObj.GetComponent<Renderer>().material = solidMaterial;
			}
			if (transparentLevel == 2)
			{
				pp19SliderObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19RecieverObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19BarrelObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19SelectorFlagObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19SilencerObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19MagazineObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19HandGuardObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19HandGuardLockObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19RecieverCloserObj.GetComponent<Renderer>().material = transparentMaterial;
				pp19SeparatorObj.GetComponent<Renderer>().material = transparentMaterial;
			}
		}
	}
}
