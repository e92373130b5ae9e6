/*
 * Supplies the weapon-specific rules that GameController works with. Start registers every part in
 * the inherited details list and sets both win-step targets before base.Start runs. StartGame
 * loads the magazine according to the mode. unsetTouchingLayers decides, from the states of other
 * parts, which parts get unsetTouchingLayer(true). The Check* methods tell whether the weapon is
 * fully assembled or fully stripped. The progress checks test one step of a fixed order.
 * ToggleTransparent swaps the materials of six parts to match transparentLevel.
 */
using UnityEngine;
 
namespace Assets.Scripts{
	public class augGameCtrl : GameController {		
		/// <summary>
		/// Set to the most recently started instance.
		/// </summary>
		public static augGameCtrl instance;
		
		/// <summary>
		/// Assigned to renderers by ToggleTransparent according to transparentLevel.
		/// </summary>
		public Material solidMaterial;
		public Material transparentMaterial;
	
		public RootDetail augRoot;
		public augBarrelLock barrelLockObj;
		public augBarrel barrelObj;
		public augBarrelLever barrelLeverObj;
		public augReceiver receiverObj;
		public augReceiverLock receiverLockObj;
		public augMagazine magazineObj;
		public augMagazineLock magazineLockObj;
		public augUSM_Trigger triggerObj;
		public augSafety safetyObj;
		public augReloader reloaderObj;
		public augSlide slideObj;
		public augMainSpringPusher mainSpringPusherObj;
		public augBolt boltObj;
		public augUSM_lock usmLockObj;
		public augButt buttObj;
		public augUSM usmObj;
		public augUSM_BackSear usmBackSearObj;
		public augUSM_FrontSear usmFrontSearObj;
		public augUSM_AutoSear usmAutoSearObj;
		public augUSM_Hammer usmHammerObj;
		public augFirePin firePinObj;
		public augBulletEmmiter BulletEmmiterObj;
		public BulletFired BulletFired;
		public augPiston pistonObj;
		public augSlideStop slideStopObj;
		
		/// <summary>
		/// The parts are added before base.Start, so the list is complete by the time the base
		/// start-up runs. Both step targets are 8. The progress checks define steps 1–6 for
		/// detaching and 1–5 for attaching, and return false for any other step.
		/// </summary>
		public override void Start(){
			instance = this;
			
			attach_towin_step = 8;
			detach_towin_step = 8;
			
			details.Add(augRoot);
			details.Add(barrelLockObj);
			details.Add(barrelObj);
			details.Add(barrelLeverObj);
			details.Add(receiverObj);
			details.Add(receiverLockObj);
			details.Add(magazineObj);
			details.Add(magazineLockObj);
			details.Add(triggerObj);
			details.Add(safetyObj);
			details.Add(reloaderObj);
			details.Add(slideObj);
			details.Add(mainSpringPusherObj);
			details.Add(boltObj);
			details.Add(usmLockObj);
			details.Add(buttObj);
			details.Add(usmObj);
			details.Add(usmBackSearObj);
			details.Add(usmFrontSearObj);
			details.Add(usmAutoSearObj);
			details.Add(usmHammerObj);
			details.Add(firePinObj);
			details.Add(BulletEmmiterObj);
			details.Add(BulletFired);
			details.Add(pistonObj);
			details.Add(slideStopObj);
			
			base.Start();
		}
		
		/// <summary>
		/// base.StartGame runs first and gameMode is read after it. Firing mode gets a full
		/// magazine that reloads when detached. All other modes load a single round with no reload
		/// on detach. Modes other than the two attaching ones also call OnZatvor on the emitter.
		/// </summary>
		public override void StartGame(GameController.GameMode mode){
			base.StartGame(mode);
			
			if(gameMode == GameMode.firing){
				magazineObj.isReloadOnDetach = true;
				magazineObj.MagazineBulletsObj.ReloadAll();
			}
			else{
				if((gameMode != GameMode.attaching) && (gameMode != GameMode.tutorial_attach)){
					BulletEmmiterObj.OnZatvor();
				}
				magazineObj.isReloadOnDetach = false;
				magazineObj.MagazineBulletsObj.Reload(1);
			}
		}
		
		/// <summary>
		/// Each call passes a condition worked out from part states. For example, the reloader gets
		/// true when the receiver is not attached or the slide has isFireback set. The butt gets
		/// true only when both the butt and the usm lock are attached.
		/// </summary>
		protected override void unsetTouchingLayers(){
			slideObj.unsetTouchingLayer((slideObj.state != augSlide.State.detached) && (receiverObj.state != augReceiver.State.detached));
			receiverObj.unsetTouchingLayer(receiverObj.state == augReceiver.State.attached);
			
			reloaderObj.unsetTouchingLayer((receiverObj.state != augReceiver.State.attached) || slideObj.isFireback == true);

			barrelObj.unsetTouchingLayer(barrelObj.state == augBarrel.State.attached);			
			buttObj.unsetTouchingLayer((buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached));
			usmObj.unsetTouchingLayer((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached));
			
		}
		
		/// <summary>
		/// The slide counts only when it is attached or detached, so any other slide state, such as
		/// preattached, fails. The receiver, barrel, magazine, usm, usm lock and butt must all be
		/// attached. The bullet emitter and the other parts are not checked.
		/// </summary>
		protected override bool CheckAllAttached () {
			if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached))
				if((receiverObj.state == augReceiver.State.attached) && (barrelObj.state == augBarrel.State.attached) && (magazineObj.state == augMagazine.State.attached) && (usmObj.state == augUSM.State.attached) && (usmLockObj.state == augUSM_lock.State.attached) && (buttObj.state == augButt.State.attached)){
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Requires the slide and all six of those parts to be detached.
		/// </summary>
		protected override bool CheckAllDetached () {
			if((slideObj.state == augSlide.State.detached) && (receiverObj.state == augReceiver.State.detached) && (barrelObj.state == augBarrel.State.detached) && (magazineObj.state == augMagazine.State.detached) && (usmObj.state == augUSM.State.detached) && (usmLockObj.state == augUSM_lock.State.detached) && (buttObj.state == augButt.State.detached)){
				return true;
			}
			return false;
		}
	
		/// <summary>
		/// Each step checks the whole weapon, not just the part that changed. Step 1: magazine out,
		/// everything else in. Step 2: the round has also been emitted. Step 3: barrel out. Step 4:
		/// receiver out and slide not attached. Step 5: slide detached. Step 6: usm, butt and usm
		/// lock also out. Putting an earlier part back makes the current step fail again.
		/// </summary>
		protected override bool checkDetachingProgress (int step) {
			if(step == 1)
				if((magazineObj.state == augMagazine.State.detached) && (barrelObj.state == augBarrel.State.attached) && (receiverObj.state == augReceiver.State.attached))
					if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached))
						if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
					return true;
			
			if(step == 2)
				if((magazineObj.state == augMagazine.State.detached) && (BulletEmmiterObj.state == BulletEmmiter.State.emmited) && (barrelObj.state == augBarrel.State.attached) && (receiverObj.state == augReceiver.State.attached))
					if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached))
						if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
					return true;
				
			if(step == 3)
				if((magazineObj.state == augMagazine.State.detached) && (BulletEmmiterObj.state == BulletEmmiter.State.emmited) && (barrelObj.state == augBarrel.State.detached) && (receiverObj.state == augReceiver.State.attached))
					if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached))
						if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
					return true;
				
			if(step == 4)
				if(magazineObj.state == augMagazine.State.detached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.detached)
							if(receiverObj.state == augReceiver.State.detached)
								if(slideObj.state != augSlide.State.attached)
								if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
								return true;
				
			if(step == 5)
				if(magazineObj.state == augMagazine.State.detached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.detached)
							if(receiverObj.state == augReceiver.State.detached)
								if(slideObj.state == augSlide.State.detached)
								if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
								return true;
			
			if(step == 6)
				if(magazineObj.state == augMagazine.State.detached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.detached)
							if(receiverObj.state == augReceiver.State.detached)
								if(slideObj.state == augSlide.State.detached)
									if(usmObj.state == augUSM.State.detached)
										if(buttObj.state == augButt.State.detached)
											if(usmLockObj.state == augUSM_lock.State.detached)
						return true;
						
			return false;
		}
		
		/// <summary>
		/// This is the disassembly order in reverse. Step 1 needs everything out except the usm
		/// group, with the round emitted. Step 2 also accepts the slide as attached or preattached.
		/// Steps 3, 4 and 5 add the receiver, the barrel and the magazine in turn. Every step also
		/// requires the emitter to be in its emmited state.
		/// </summary>
		protected override bool checkAttachingProgress (int step) {
			if(step == 1)
				if(magazineObj.state == augMagazine.State.detached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.detached)
							if(receiverObj.state == augReceiver.State.detached)
								if(slideObj.state == augSlide.State.detached)
									if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
						return true;
						
			if(step == 2)
				if(magazineObj.state == augMagazine.State.detached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.detached)
							if(receiverObj.state == augReceiver.State.detached)
								if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached) || slideObj.state == augSlide.State.preattached)
									if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
						return true;
				
			if(step == 3)
				if(magazineObj.state == augMagazine.State.detached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.detached)
							if(receiverObj.state == augReceiver.State.attached)
								if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached))
									if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
						return true;
				
			if(step == 4)
				if(magazineObj.state == augMagazine.State.detached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.attached)
							if(receiverObj.state == augReceiver.State.attached)
								if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached))
									if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
						return true;
				
			if(step == 5)
				if(magazineObj.state == augMagazine.State.attached)
					if(BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						if(barrelObj.state == augBarrel.State.attached)
							if(receiverObj.state == augReceiver.State.attached)
								if((slideObj.state == augSlide.State.attached) || (slideObj.state == augSlide.State.detached))
									if((usmObj.state == augUSM.State.attached) && (buttObj.state == augButt.State.attached) && (usmLockObj.state == augUSM_lock.State.attached))
						return true;
									
			return false;
		}
		
		/// <summary>
		/// base.ToggleTransparent runs first and transparentLevel is read after it. Level 0: all
		/// six parts solid. Level 1: only the root and the receiver transparent. Level 2: all six
		/// transparent. Any other level leaves the materials unchanged.
		/// </summary>
		public override void ToggleTransparent(){
			base.ToggleTransparent();

			if(transparentLevel == 0){
				augRoot.GetComponent<Renderer>().material = solidMaterial; 
				receiverObj.GetComponent<Renderer>().material = solidMaterial; 
				magazineObj.GetComponent<Renderer>().material = solidMaterial; 
				barrelObj.GetComponent<Renderer>().material = solidMaterial; 
				slideObj.GetComponent<Renderer>().material = solidMaterial; 
				usmObj.GetComponent<Renderer>().material = solidMaterial; 
			}
			
			if(transparentLevel == 1){
				augRoot.GetComponent<Renderer>().material = transparentMaterial; 
				receiverObj.GetComponent<Renderer>().material = transparentMaterial; 
				magazineObj.GetComponent<Renderer>().material = solidMaterial; 
				barrelObj.GetComponent<Renderer>().material = solidMaterial; 
				slideObj.GetComponent<Renderer>().material = solidMaterial; 
				usmObj.GetComponent<Renderer>().material = solidMaterial; 
			}
			
			if(transparentLevel == 2){
				augRoot.GetComponent<Renderer>().material = transparentMaterial; 
				receiverObj.GetComponent<Renderer>().material = transparentMaterial; 
				magazineObj.GetComponent<Renderer>().material = transparentMaterial; 
				barrelObj.GetComponent<Renderer>().material = transparentMaterial; 
				slideObj.GetComponent<Renderer>().material = transparentMaterial; 
				usmObj.GetComponent<Renderer>().material = transparentMaterial; 
			}
		}
	}
	
}
