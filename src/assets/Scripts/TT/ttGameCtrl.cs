/*
 * Game controller for this pistol. It registers every part with the base controller and sets the
 * step counts that finish each mode. It loads the magazine to suit the game mode and answers the
 * base controller's queries by reading each part's state enum. The two progress checks each
 * describe one full snapshot of part states per step, while CheckAllAttached and CheckAllDetached
 * describe the two end states. unsetTouchingLayers switches off collision layers for parts whose
 * geometry overlaps in the current combination. ToggleTransparent swaps materials per transparency
 * level. Every part field is dereferenced without a null check, so all must be assigned.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class ttGameCtrl : GameController {
		/// <summary>
		/// These two materials are shared by every renderer ToggleTransparent touches.
		/// </summary>
		public Material solidMaterial;
		public Material transparentMaterial;
		
		//конструктивные детали
		public RootDetail TT_frame;//рама
		public ttHammer hammerObj;//курок
		public ttSlide slideObj;//затвор
		public ttBarrel barrelObj;//ствол
		public ttSlideStop slideStopObj;//задвижка фиксатора затвора
		public ttSlideStopSpring slideStopSpringObj;//пружинка задвижки фиксатора затвора
		public ttRecoilGuide recoilGuideObj;//колодка возвратного механизма
		public ttRecoilSpring recoilSpringObj;//пружина колодки возвратного механизма
		public ttBushing bushingObj;//короткая колодка
		public ttMagazine magazineObj;//магазин
		public ttMagazineLock magazineLockObj;//защелка магазина
		public ttBulletEmmiter BulletEmmiterObj;//питатель
		public ttTrigger triggerObj;//спусковой рычаг
		public ttFirePin firePinObj;//ударник
		public ttExtractor extractorObj;//экстрактор
		public ttSear searObj;//сир
		public ttBulletFired bulletFiredObj;//выстреленная гильза
		public ttDisconnector disconnectorObj;//подпиральщик
		public ttHousing housingObj;//корпус
		
		public override void Start () {
			// These equal the highest step number each progress check below handles: 7 for
			// assembly and 8 for disassembly.
			attach_towin_step = 7;
			detach_towin_step = 8;

			//загрузка деталей
			details.Add (TT_frame);
			details.Add (hammerObj);
			details.Add (triggerObj);
			details.Add (searObj);
			details.Add (magazineObj);
			details.Add (magazineLockObj);
			details.Add (slideObj);
			details.Add (barrelObj);
			details.Add (slideStopObj);
			details.Add (slideStopSpringObj);
			details.Add (recoilGuideObj);
			details.Add (recoilSpringObj);
			// The recoil spring's end point is registered as a separate detail next to the spring
			// itself, so recoilSpringObj must be assigned before this line.
			details.Add (recoilSpringObj.SpringEndPoint);
			details.Add (bushingObj);
			details.Add (BulletEmmiterObj);
			details.Add (firePinObj);
			details.Add (extractorObj);
			details.Add (bulletFiredObj);
			details.Add (disconnectorObj);
			details.Add (housingObj);

			// base.Start runs only after the details list is complete.
			base.Start ();
		}
		
		public override void StartGame(GameMode mode) {
			// gameMode is read only after the base call.
			base.StartGame (mode);
			
			//разборка из магазина, сборка - в стволе нет ни одного патрона
			if (gameMode == GameMode.firing) {
				magazineObj.isReloadOnDetach = true;
				magazineObj.reloadBullets (magazineObj.MAX_AMMO);
			} 
			else {
				// Every mode except firing, attaching and tutorial_attach calls OnZatvor on the
				// feeder before the magazine is loaded with a single round. Both assembly modes
				// skip that call.
				if(gameMode!=GameMode.attaching 
				   && gameMode!=GameMode.tutorial_attach) {
					BulletEmmiterObj.OnZatvor();	
				}

				magazineObj.isReloadOnDetach = false;
				magazineObj.reloadBullets(1);
			}
		}

		//отключаются коллайдеры деталей, элементы которых пересекаются в данный момент
		protected override void unsetTouchingLayers() {
			// The barrel's layer stays off while the barrel is attached and any of bushing, recoil
			// guide, slide stop or slide is still on. Example: after disassembly step 4 the slide
			// and slide stop are detached, but the recoil guide is attached_on_slide, so the
			// barrel layer is still off.
			barrelObj.unsetTouchingLayer (
				barrelObj.state!=ttBarrel.State.detached
				&&(bushingObj.state!=ttBushing.State.detached
				   || recoilGuideObj.state!=ttRecoilGuide.State.detached 
				   || slideStopObj.state!=ttSlideStop.State.detached
				   || slideObj.state!=ttSlide.State.detached));

			// The bushing's layer is off only while the slide is in attached_without_barrel or
			// attached_stoper; any other slide state turns it back on.
			bushingObj.unsetTouchingLayer (
				bushingObj.state != ttBushing.State.detached
				&&(slideObj.state==ttSlide.State.attached_without_barrel
				   || slideObj.state==ttSlide.State.attached_stoper));

			recoilGuideObj.unsetTouchingLayer (
				recoilGuideObj.state!=ttRecoilGuide.State.detached 
				&& slideObj.state!=ttSlide.State.detached);

			// The hammer's layer is off in every housing state other than attached, including
			// intermediate ones.
			hammerObj.unsetTouchingLayer (
				housingObj.state!=ttHousing.State.attached);

			housingObj.unsetTouchingLayer (
				housingObj.state!=ttHousing.State.detached
				&& slideObj.state!=ttSlide.State.detached);
		}

		/// <summary>
		/// Parts tested with != accept any state except the listed ones, while the rest must match
		/// one exact state. The barrel must be attached_move and the recoil guide
		/// attached_on_slide.
		/// </summary>
		protected override bool CheckAllAttached() {
			if(magazineObj.state==ttMagazine.State.attached
			   && slideStopSpringObj.state==ttSlideStopSpring.State.closed
			   && slideStopObj.state!=ttSlideStop.State.detached
			   && slideStopObj.state!=ttSlideStop.State.predetached
			   && slideObj.state!=ttSlide.State.detached
			   && slideObj.state!=ttSlide.State.predetached
			   && bushingObj.state==ttBushing.State.attached
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && barrelObj.state==ttBarrel.State.attached_move
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Only these seven parts are tested; the slide stop spring, the feeder and the
		/// trigger-group parts do not affect the result.
		/// </summary>
		protected override bool CheckAllDetached() {
			if(magazineObj.state==ttMagazine.State.detached
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && bushingObj.state==ttBushing.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && barrelObj.state==ttBarrel.State.detached
			   && housingObj.state==ttHousing.State.detached) {
				return true;
			}
			
			return false;
		}
		
		protected override bool checkDetachingProgress(int step) {
			// Each block returns true only when its step number matches and every listed part is
			// in the given state, so any step outside 1–8 returns false. From block to block the
			// expected state changes as follows. Step 2 adds the feeder in emmited. Step 3 has the
			// slide stop detached. Step 4 has the slide detached with the barrel now
			// attached_unmove. Step 5 has the recoil guide detached. Step 6 has the bushing
			// detached. Step 7 has the barrel detached. Step 8 has the housing detached.
			if(step==1 && magazineObj.state==ttMagazine.State.detached
			   && slideStopSpringObj.state==ttSlideStopSpring.State.closed
			   && slideStopObj.state!=ttSlideStop.State.detached
			   && slideStopObj.state!=ttSlideStop.State.predetached
			   && (slideObj.state!=ttSlide.State.detached)
			   && slideObj.state!=ttSlide.State.predetached  
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && bushingObj.state==ttBushing.State.attached
			   && barrelObj.state==ttBarrel.State.attached_move
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==2 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopSpringObj.state==ttSlideStopSpring.State.closed
			   && slideStopObj.state!=ttSlideStop.State.detached
			   && slideStopObj.state!=ttSlideStop.State.predetached
			   && (slideObj.state!=ttSlide.State.detached)
			   && slideObj.state!=ttSlide.State.predetached  
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && bushingObj.state==ttBushing.State.attached
			   && barrelObj.state==ttBarrel.State.attached_move
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==3 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && (slideObj.state!=ttSlide.State.detached)
			   && slideObj.state!=ttSlide.State.predetached  
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && barrelObj.state==ttBarrel.State.attached_move
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			// Once the slide is detached, the barrel is expected in attached_unmove instead of
			// attached_move.
			if(step==4 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && barrelObj.state==ttBarrel.State.attached_unmove
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==5 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && barrelObj.state==ttBarrel.State.attached_unmove
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==6 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && bushingObj.state==ttBushing.State.detached
			   && barrelObj.state==ttBarrel.State.attached_unmove
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==7 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && bushingObj.state==ttBushing.State.detached
			   && barrelObj.state==ttBarrel.State.detached
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			// The step 8 snapshot is CheckAllDetached's condition plus the feeder in emmited.
			if(step==8 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && bushingObj.state==ttBushing.State.detached
			   && barrelObj.state==ttBarrel.State.detached
			   && housingObj.state==ttHousing.State.detached) {
				return true;
			}
			
			return false;
		}
		
		protected override bool checkAttachingProgress(int step) {
			// Assembly snapshots build up in reverse. Step 1 (housing only) is the same state as
			// disassembly step 7. Steps 2–4 add the barrel, then the bushing, then the recoil
			// guide. Step 5 adds the slide, step 6 the slide stop with its spring closed, and step
			// 7 the magazine. Any other step returns false.
			if(step==1 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && bushingObj.state==ttBushing.State.detached
			   && barrelObj.state==ttBarrel.State.detached
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==2 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && bushingObj.state==ttBushing.State.detached
			   && barrelObj.state==ttBarrel.State.attached_unmove
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==3 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.detached
			   && bushingObj.state==ttBushing.State.attached
			   && barrelObj.state==ttBarrel.State.attached_unmove
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==4 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state==ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && bushingObj.state==ttBushing.State.attached
			   && barrelObj.state==ttBarrel.State.attached_unmove
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			// From step 5 on, the barrel may be in any state except detached and predetached, so
			// both attached_move and attached_unmove pass.
			if(step==5 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopObj.state==ttSlideStop.State.detached
			   && slideObj.state!=ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && bushingObj.state==ttBushing.State.attached
			   && barrelObj.state!=ttBarrel.State.detached
			   && barrelObj.state!=ttBarrel.State.predetached
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			// This is the only assembly block that reads the slide stop spring. The spring itself
			// calls moveAttachingProgress(6) when it closes.
			if(step==6 && magazineObj.state==ttMagazine.State.detached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopSpringObj.state==ttSlideStopSpring.State.closed
			   && slideStopObj.state!=ttSlideStop.State.detached
			   && slideStopObj.state!=ttSlideStop.State.predetached
			   && slideObj.state!=ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && bushingObj.state==ttBushing.State.attached
			   && barrelObj.state!=ttBarrel.State.detached
			   && barrelObj.state!=ttBarrel.State.predetached
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			if(step==7 && magazineObj.state==ttMagazine.State.attached
			   && BulletEmmiterObj.state==BulletEmmiter.State.emmited
			   && slideStopSpringObj.state==ttSlideStopSpring.State.closed
			   && slideStopObj.state!=ttSlideStop.State.detached
			   && slideStopObj.state!=ttSlideStop.State.predetached
			   && slideObj.state!=ttSlide.State.detached
			   && recoilGuideObj.state==ttRecoilGuide.State.attached_on_slide
			   && bushingObj.state==ttBushing.State.attached
			   && barrelObj.state!=ttBarrel.State.detached
			   && barrelObj.state!=ttBarrel.State.predetached
			   && housingObj.state==ttHousing.State.attached) {
				return true;
			}
			
			return false;
		}
		
		public override void ToggleTransparent() {
			// transparentLevel is read after the base call. Only these seven renderers are changed
			// (frame, slide, barrel, barrel link, slide stop, magazine, housing). A level other
			// than 0–2 leaves every material as it was.
			base.ToggleTransparent ();
			
			if (transparentLevel == 0) {
				TT_frame.GetComponent<Renderer>().material = solidMaterial;
				slideObj.GetComponent<Renderer>().material = solidMaterial;
				barrelObj.GetComponent<Renderer>().material = solidMaterial;
				barrelObj.BarrelLinkObj.GetComponent<Renderer>().material = solidMaterial;
				slideStopObj.GetComponent<Renderer>().material = solidMaterial;
				magazineObj.GetComponent<Renderer>().material = solidMaterial;
				housingObj.GetComponent<Renderer>().material = solidMaterial;
			}
			// Level 1 makes only the frame and slide transparent so the inner parts stay visible.
			if (transparentLevel == 1) {
				TT_frame.GetComponent<Renderer>().material = transparentMaterial;
				slideObj.GetComponent<Renderer>().material = transparentMaterial;
				barrelObj.GetComponent<Renderer>().material = solidMaterial;
				barrelObj.BarrelLinkObj.GetComponent<Renderer>().material = solidMaterial;
				slideStopObj.GetComponent<Renderer>().material = solidMaterial;
				magazineObj.GetComponent<Renderer>().material = solidMaterial;
				housingObj.GetComponent<Renderer>().material = solidMaterial;
			}
			if (transparentLevel == 2) {
				TT_frame.GetComponent<Renderer>().material = transparentMaterial;
				slideObj.GetComponent<Renderer>().material = transparentMaterial;
				barrelObj.GetComponent<Renderer>().material = transparentMaterial;
				barrelObj.BarrelLinkObj.GetComponent<Renderer>().material = transparentMaterial;
				slideStopObj.GetComponent<Renderer>().material = transparentMaterial;
				magazineObj.GetComponent<Renderer>().material = transparentMaterial;
				housingObj.GetComponent<Renderer>().material = transparentMaterial;
			}
		}
	}
}
