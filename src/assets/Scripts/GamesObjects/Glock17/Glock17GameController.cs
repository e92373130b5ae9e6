/*
 * Sets up the Glock 17 assembly game on top of the shared GameController. It registers the parts,
 * loads the magazine for the chosen mode, flags which parts go untouchable, and answers the base
 * class's questions about assembly state. The check methods store nothing. They read the state
 * fields of the slide, recoil spring, barrel, magazine and bullet emitter, both for whole-gun
 * tests and for numbered tutorial steps. Transparency levels swap materials on the frame, barrel,
 * slide, magazine and two block objects.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class Glock17GameController : GameController
	{
		public Material solidMaterial;
		public Material transparentMaterial;
		public RootDetail Glock17_rama;
		public Glock17_slideLock slideLockObj;
		public Glock17_trigger triggerObj;
		public Glock17_triggerLock triggerLockObj;
		public Glock17_triggerBar triggerBarObj;
		public Glock17_triggerBarLookToPoint triggerBarLookToPointObj;
		public Glock17_FiringPinSafety firingPinSafetyObj;
		public Glock17_firingPin firingPinObj;
		public Glock17_slide slideObj;
		public Glock17_barrel barrelObj;
		public Glock17_recoilSpring recoilSpringObj;
		public Glock17_MagazineLock magazineLockObj;
		public Glock17_magazine magazineObj;
		public Glock17_slideStoper slideStoperObj;
		public Glock17_uncoupler uncouplerObj;
		public Glock17_bulletEmmiter bulletEmmiterObj;
		public Glock17_bulletFired bulletFiredObj;
		public Glock17_extractor extractorObj;	
		public GameObject triggerBlockObj;
		public GameObject barrelBlockObj;
		// Use this for initialization
		public override void Start ()
		{
			// These step counts match the last steps checked below: detaching ends at step 5 and
			// attaching at step 4.
			attach_towin_step = 4;
			detach_towin_step = 5;
			// The parts are added before base.Start, so the list is already filled when the base
			// class starts.
			details.Add (Glock17_rama);
			details.Add (slideLockObj);
			details.Add (uncouplerObj);
			details.Add (firingPinObj);
			details.Add (firingPinSafetyObj);
			details.Add (triggerObj);
			details.Add (triggerLockObj);
			details.Add (triggerBarObj);
			details.Add (triggerBarLookToPointObj);
			details.Add (slideObj);
			details.Add (recoilSpringObj);
			details.Add (barrelObj);
			details.Add (magazineLockObj);
			details.Add (magazineObj);
			details.Add (slideStoperObj);
			details.Add (bulletEmmiterObj);
			details.Add (bulletFiredObj);
			details.Add (extractorObj);
			base.Start ();
		}

		public override void StartGame(GameMode mode){
			base.StartGame (mode);
			// Firing mode fills the magazine to MAX_AMMO and marks it to reload on each detach.
			// Every other mode loads one round; except in the two attaching modes, it first puts
			// the emitter in its zatvor state.
			if (gameMode == GameMode.firing) {
				magazineObj.isReloadOnDetach = true;
				magazineObj.reloadBullets (magazineObj.MAX_AMMO);
			} else {
				if (gameMode != GameMode.attaching && gameMode != GameMode.tutorial_attach) bulletEmmiterObj.OnZatvor ();
				magazineObj.isReloadOnDetach = false;
				magazineObj.reloadBullets (1);
			}
		}


		protected override void unsetTouchingLayers ()
		{
			// Each flag comes from the current part states. The spring's is true while it is
			// attached and the slide is not detached. The barrel's is true while it is attached,
			// unless both the slide and the spring are detached. The slide's follows isFireBack.
			recoilSpringObj.unsetTouchingLayer (recoilSpringObj.state != Glock17_recoilSpring.State.detached && !(slideObj.state == Glock17_slide.State.detached));
			barrelObj.unsetTouchingLayer (barrelObj.state != Glock17_barrel.State.detached && !(slideObj.state == Glock17_slide.State.detached && recoilSpringObj.state == Glock17_recoilSpring.State.detached));
			slideObj.unsetTouchingLayer (slideObj.isFireBack);
		}

		protected override bool CheckAllAttached() {
			// The slide, spring and barrel each accept either of their two attached states. For
			// example, the gun counts as assembled with the slide in attached or in
			// attached_zaderzka.
			if (slideObj.state == Glock17_slide.State.attached || slideObj.state == Glock17_slide.State.attached_zaderzka) {
				if (recoilSpringObj.state == Glock17_recoilSpring.State.attached_fixed || recoilSpringObj.state == Glock17_recoilSpring.State.attached_deform) {
					if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
						if (magazineObj.state == Glock17_magazine.State.attached) {
							return true;
						}
					}
				}
			}
			return false;
		}
			
		protected override bool CheckAllDetached() {
			// All four main parts must be detached; the frame and the small parts are not checked.
			if (slideObj.state == Glock17_slide.State.detached && recoilSpringObj.state == Glock17_recoilSpring.State.detached && barrelObj.state == Glock17_barrel.State.detached && magazineObj.state==Glock17_magazine.State.detached) { 
				return true;
			} 
			return false;
		}
			
		/// <summary>
		/// Each step is true only while the gun sits exactly at that point of disassembly, so a
		/// step turns false again once later parts come off. A step outside 1 to 5 returns false.
		/// </summary>
		protected override bool checkDetachingProgress(int step) {

			// Steps 1 and 2 both need the magazine out and everything else attached. They differ
			// only in the emitter: zatvor for step 1, emmited for step 2.
			if (step == 1 && magazineObj.state == Glock17_magazine.State.detached && bulletEmmiterObj.state == BulletEmmiter.State.zatvor) {
				if (slideObj.state == Glock17_slide.State.attached || slideObj.state == Glock17_slide.State.attached_zaderzka) {
					if (recoilSpringObj.state == Glock17_recoilSpring.State.attached_deform || recoilSpringObj.state == Glock17_recoilSpring.State.attached_fixed) {
						if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
							return true;
						}
					}
				}
			}
				
			if (step == 2 && magazineObj.state == Glock17_magazine.State.detached && bulletEmmiterObj.state == BulletEmmiter.State.emmited) {
				if (slideObj.state == Glock17_slide.State.attached || slideObj.state == Glock17_slide.State.attached_zaderzka) {
					if (recoilSpringObj.state == Glock17_recoilSpring.State.attached_deform || recoilSpringObj.state == Glock17_recoilSpring.State.attached_fixed) {
						if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
							return true;
						}
					}
				}
			}

			// From step 3 on, each step needs one more part detached: the slide, then the recoil
			// spring, then the barrel.
			if (step == 3 && magazineObj.state == Glock17_magazine.State.detached && slideObj.state == Glock17_slide.State.detached) {
				if (recoilSpringObj.state == Glock17_recoilSpring.State.attached_deform || recoilSpringObj.state == Glock17_recoilSpring.State.attached_fixed) {
					if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
						return true;
					}
				}
			}

			if (step == 4 && magazineObj.state == Glock17_magazine.State.detached && slideObj.state == Glock17_slide.State.detached && recoilSpringObj.state == Glock17_recoilSpring.State.detached) {
					if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
						return true;
					}
			}

			if (step == 5 && magazineObj.state == Glock17_magazine.State.detached && slideObj.state == Glock17_slide.State.detached && recoilSpringObj.state == Glock17_recoilSpring.State.detached && barrelObj.state == Glock17_barrel.State.detached) {
					return true;
			}
			return false;
		}

		protected override bool checkAttachingProgress(int step) {

			// Attaching runs in the other direction, and every step needs the emitter emmited.
			// Step 1 needs the barrel in, the slide off and the spring not attached_fixed, so both
			// detached and attached_deform pass. Step 2 adds the spring, step 3 the slide and step
			// 4 the magazine.
			if (step == 1 && magazineObj.state == Glock17_magazine.State.detached && bulletEmmiterObj.state == BulletEmmiter.State.emmited && slideObj.state == Glock17_slide.State.detached && recoilSpringObj.state != Glock17_recoilSpring.State.attached_fixed) {
				if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
					return true;
				}
			}

			if (step == 2 && magazineObj.state == Glock17_magazine.State.detached && bulletEmmiterObj.state == BulletEmmiter.State.emmited && slideObj.state == Glock17_slide.State.detached) {
				if (recoilSpringObj.state == Glock17_recoilSpring.State.attached_deform || recoilSpringObj.state == Glock17_recoilSpring.State.attached_fixed) {
					if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
						return true;
					}
				}
			}

			if (step == 3 && magazineObj.state == Glock17_magazine.State.detached && bulletEmmiterObj.state == BulletEmmiter.State.emmited) {
				if (slideObj.state == Glock17_slide.State.attached || slideObj.state == Glock17_slide.State.attached_zaderzka) {
					if (recoilSpringObj.state == Glock17_recoilSpring.State.attached_deform || recoilSpringObj.state == Glock17_recoilSpring.State.attached_fixed) {
						if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
							return true;
						}
					}
				}
			}

			if (step == 4 && magazineObj.state == Glock17_magazine.State.attached && bulletEmmiterObj.state == BulletEmmiter.State.emmited) {
				if (slideObj.state == Glock17_slide.State.attached || slideObj.state == Glock17_slide.State.attached_zaderzka) {
					if (recoilSpringObj.state == Glock17_recoilSpring.State.attached_deform || recoilSpringObj.state == Glock17_recoilSpring.State.attached_fixed) {
						if (barrelObj.state == Glock17_barrel.State.attached_move || barrelObj.state == Glock17_barrel.State.attached_unmove) {
							return true;
						}
					}
				}
			}
			return false;
		}
			
		public override void ToggleTransparent ()
		{
			base.ToggleTransparent ();
			// Level 0 makes every listed part solid. Level 1 makes only the frame and slide
			// transparent, so the inner parts show through. Level 2 makes all six transparent, and
			// any other level leaves the materials unchanged.
			if (transparentLevel == 0) {
				Glock17_rama.GetComponent<Renderer> ().material = solidMaterial;
				barrelObj.GetComponent<Renderer> ().material = solidMaterial;
				slideObj.GetComponent<Renderer> ().material = solidMaterial;
				magazineObj.GetComponent<Renderer> ().material = solidMaterial;
				triggerBlockObj.GetComponent<Renderer> ().material = solidMaterial;
				barrelBlockObj.GetComponent<Renderer> ().material = solidMaterial;
			}
			if (transparentLevel == 1) {
				Glock17_rama.GetComponent<Renderer> ().material = transparentMaterial;
				barrelObj.GetComponent<Renderer> ().material = solidMaterial;
				slideObj.GetComponent<Renderer> ().material = transparentMaterial;
				magazineObj.GetComponent<Renderer> ().material = solidMaterial;
				triggerBlockObj.GetComponent<Renderer> ().material = solidMaterial;
				barrelBlockObj.GetComponent<Renderer> ().material = solidMaterial;
			}
			if (transparentLevel == 2) {
				Glock17_rama.GetComponent<Renderer> ().material = transparentMaterial;
				barrelObj.GetComponent<Renderer> ().material = transparentMaterial;
				slideObj.GetComponent<Renderer> ().material = transparentMaterial;
				magazineObj.GetComponent<Renderer> ().material = transparentMaterial;
				triggerBlockObj.GetComponent<Renderer> ().material = transparentMaterial;
				barrelBlockObj.GetComponent<Renderer> ().material = transparentMaterial;
			}
		}
	}
}
