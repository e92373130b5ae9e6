/*
 * Extends the APS game controller with three more details, objTrubka, objPriklad and objGlushak.
 * It also supplies the rules for when the model counts as fully assembled, fully disassembled, or
 * at a given step of either guided sequence. Each overridden check only reads the current states
 * of the details and of BulletEmmiterObj. StartGame sets both sequences to seven steps.
 * ToggleTransparent adds the materials of the new parts to the base transparency levels.
 */
using UnityEngine;


namespace Assets.Scripts
{
	public class APBGameController : APSGameController {

		public APB_trubka objTrubka;

		public APB_priklad objPriklad;
		public APB_glushak objGlushak;
		
		public Material solidAPBMagmaterial;
		public Material transparentAPBMagmaterial;
		
		/// <summary>
		/// The three details are added before base.Start runs, so they are already in details by
		/// then.
		/// </summary>
		public override void Start()
		{
			details.Add(objTrubka);
			details.Add(objPriklad);
			details.Add(objGlushak);
			
			base.Start();
		}
		
		public override void StartGame(GameController.GameMode mode)
		{
			// Seven matches the highest step tested in both progress checks below.
			attach_towin_step = 7;
			detach_towin_step = 7;
			base.StartGame(mode);
		}
		
		protected override void unsetTouchingLayers()
		{

			base.unsetTouchingLayers();
			// The flag is true while the trubka is not detached and the vozvrat or the zatvor is
			// still not detached. Example: a detached zatvor with an attached vozvrat and an
			// attached trubka gives true.
			objTrubka.unsetTouchingLayer((objVozvrat.state != APS_vozvrat.State.detached || objZatvor.state != APS_zatvor.State.detached) && objTrubka.state != APB_trubka.State.detached);			
		}

		protected override bool CheckAllAttached()
		{
			// Assembled means all of the following: the zatvor attached, with or without zaderzka;
			// the skoba closed; the magazin, vozvrat, trubka and priklad attached; the perevodchik
			// on hold; and the glushak either attached or in priklad_attach.
			if (objZatvor.state == APS_zatvor.State.attached || objZatvor.state == APS_zatvor.State.attached_zaderzka)
				if (objSkoba.state == APS_skoba.State.close && objMagazin.state == APS_magazin.State.attached && 
					objVozvrat.state == APS_vozvrat.State.attached && objTrubka.state == APB_trubka.State.attached)
				{
					if (objGlushak.state == APB_glushak.State.attached || objGlushak.state == APB_glushak.State.priklad_attach) 
					{
						if (objPriklad.state == APB_priklad.State.attached && objPerevodchik.state == APS_perevodchik.State.hold)
						{
							return true;
						}		
					}
				}
			
			return false;
		}
		
		protected override bool CheckAllDetached()
		{
			// Every removable detail must be detached and the perevodchik must be off hold; the
			// skoba is not checked.
			if (objZatvor.state == APS_zatvor.State.detached && objMagazin.state == APS_magazin.State.detached &&
				objVozvrat.state == APS_vozvrat.State.detached && objTrubka.state == APB_trubka.State.detached && 
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached && 
						objPerevodchik.state != APS_perevodchik.State.hold)
				 return true;
			
			return false;
		}		

		protected override bool checkDetachingProgress(int step)
		{
			// Each step tests the full arrangement expected after it. Step 1 needs the perevodchik
			// on hold and the emitter at zatvor. Step 2 needs the emitter emmited and does not
			// check the perevodchik. Both steps need everything else still assembled.
			if (step == 1 && objMagazin.state == APS_magazin.State.detached && objPerevodchik.state == APS_perevodchik.State.hold && BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
			{
				if (objGlushak.state == APB_glushak.State.attached || objGlushak.state == APB_glushak.State.priklad_attach) 
				{
					if (objPriklad.state == APB_priklad.State.attached && objSkoba.state == APS_skoba.State.close &&
					    objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached &&
					    objTrubka.state == APB_trubka.State.attached)
					{
						return true;
					}		
				}
			}
			if (step == 2 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited)
			{
				if (objGlushak.state == APB_glushak.State.attached || objGlushak.state == APB_glushak.State.priklad_attach) 
				{
					if (objPriklad.state == APB_priklad.State.attached && objSkoba.state == APS_skoba.State.close &&
					    objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached &&
					    objTrubka.state == APB_trubka.State.attached)
					{
						return true;
					}		
				}
			}
			// From step 3 on, the glushak must be detached; priklad_attach no longer counts,
			// unlike in steps 1 and 2.
			if (step == 3 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.attached && 
					    objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached && objTrubka.state == APB_trubka.State.attached)
				 return true;
			
			// Each further step removes one more detail: the priklad at 4, the zatvor at 5, the
			// vozvrat with the skoba open at 6, and the trubka at 7.
			if (step == 4 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached &&
						    objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached && objTrubka.state == APB_trubka.State.attached)
				 return true;
			
			if (step == 5 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached &&
						objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.attached && objTrubka.state == APB_trubka.State.attached)
				return true;

			if (step == 6 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached &&
						objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.detached &&
						objTrubka.state == APB_trubka.State.attached && objSkoba.state == APS_skoba.State.open)
				return true;
			

			if (step == 7 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached &&
						objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.detached &&
						objTrubka.state == APB_trubka.State.detached && objSkoba.state == APS_skoba.State.open)
				return true;
			
			return false;
		}
		
		protected override bool checkAttachingProgress(int step)
		{
			// Assembly runs the detach order backwards: trubka at 1, vozvrat at 2, zatvor with the
			// skoba closed at 3, perevodchik on hold at 4, priklad at 5, glushak at 6 and magazin
			// at 7. The emitter must stay emmited throughout.
			if (step == 1 && objMagazin.state == APS_magazin.State.detached && 
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached &&
					objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.detached && 
						objTrubka.state == APB_trubka.State.attached && BulletEmmiterObj.state == BulletEmmiter.State.emmited)
				 return true;
			
			if (step == 2 && objMagazin.state == APS_magazin.State.detached && 
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached &&
						objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.attached &&
						objTrubka.state == APB_trubka.State.attached && BulletEmmiterObj.state == BulletEmmiter.State.emmited)
				return true;
			
			if (step == 3 && objSkoba.state == APS_skoba.State.close && objMagazin.state == APS_magazin.State.detached && 
					objGlushak.state == APB_glushak.State.detached && objPriklad.state == APB_priklad.State.detached &&
						objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached &&
						objTrubka.state == APB_trubka.State.attached && BulletEmmiterObj.state == BulletEmmiter.State.emmited)
				return true;
			
			if (step == 4 && objSkoba.state == APS_skoba.State.close && objPerevodchik.state == APS_perevodchik.State.hold 
					&& objMagazin.state == APS_magazin.State.detached && objGlushak.state == APB_glushak.State.detached && 
						objPriklad.state == APB_priklad.State.detached && objZatvor.state == APS_zatvor.State.attached && 
						objVozvrat.state == APS_vozvrat.State.attached && objTrubka.state == APB_trubka.State.attached && 
						BulletEmmiterObj.state == BulletEmmiter.State.emmited)
				 return true;
			
			if (step == 5 && objSkoba.state == APS_skoba.State.close && objPerevodchik.state == APS_perevodchik.State.hold 
					&& objMagazin.state == APS_magazin.State.detached && objGlushak.state == APB_glushak.State.detached && 
						objPriklad.state == APB_priklad.State.attached && objZatvor.state == APS_zatvor.State.attached && 
						objVozvrat.state == APS_vozvrat.State.attached && objTrubka.state == APB_trubka.State.attached && 
						BulletEmmiterObj.state == BulletEmmiter.State.emmited)
				return true;
			
			// At this step the glushak may be either attached or in priklad_attach.
			if (step == 6 && objSkoba.state == APS_skoba.State.close && objPerevodchik.state == APS_perevodchik.State.hold 
					&& objMagazin.state == APS_magazin.State.detached && (objGlushak.state == APB_glushak.State.attached || 
					objGlushak.state == APB_glushak.State.priklad_attach) && objPriklad.state == APB_priklad.State.attached && 
						objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached && 
						objTrubka.state == APB_trubka.State.attached && BulletEmmiterObj.state == BulletEmmiter.State.emmited)
				return true;
			
			if (step == 7 && objSkoba.state == APS_skoba.State.close && objPerevodchik.state == APS_perevodchik.State.hold 
					&& objMagazin.state == APS_magazin.State.attached && (objGlushak.state == APB_glushak.State.attached || 
					objGlushak.state == APB_glushak.State.priklad_attach) && objPriklad.state == APB_priklad.State.attached && 
						objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached && 
						objTrubka.state == APB_trubka.State.attached && BulletEmmiterObj.state == BulletEmmiter.State.emmited)
				 return true;
			
			return false;
		}
		
		/// <summary>
		/// These branches read the transparentLevel left by the base switch. Level 0 makes both
		/// parts solid, level 1 makes only the glushak transparent, and level 2 makes both
		/// transparent; any other level leaves these two materials unchanged.
		/// </summary>
		public override void ToggleTransparent()
		{
			base.ToggleTransparent();
			if (transparentLevel == 0)
			{
				objGlushak.GetComponent<Renderer>().material = solidAPBMagmaterial;
				objTrubka.GetComponent<Renderer>().material = solidAPSmaterial;
			}
			if (transparentLevel == 1)
			{
				objGlushak.GetComponent<Renderer>().material = transparentAPBMagmaterial;
				objTrubka.GetComponent<Renderer>().material = solidAPSmaterial;
			}
			if (transparentLevel == 2)
			{
				objGlushak.GetComponent<Renderer>().material = transparentAPBMagmaterial;
				objTrubka.GetComponent<Renderer>().material = transparentAPSmaterial;
			}
		}
	}
}
