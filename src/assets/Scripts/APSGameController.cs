/*
 * Holds references to every part of the assembled model and registers them with the base
 * GameController. It also decides whole-model conditions from the parts' state fields.
 * CheckAllAttached and CheckAllDetached test the finished states. checkDetachingProgress and
 * checkAttachingProgress test the four ordered steps of each procedure. StartGame loads the
 * magazine for the selected mode, and ToggleTransparent swaps materials for three transparency
 * levels.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class APSGameController : GameController {
        public Material solidAPSmaterial;
        public Material transparentAPSmaterial;

        /// <summary>
        /// These references are assigned from outside, because Start adds them to details without
        /// any null check.
        /// </summary>
        public RootDetail APS_rama;
        public APS_skoba objSkoba;
        public APS_perevodchik objPerevodchik;
        public APS_vozvrat objVozvrat;

        public APS_zatvor objZatvor;
        public APS_zaderjka objZaderjka;
        public APS_magazin objMagazin;

        public APS_zashelka objZashelka;
        public APS_kurok objKurok;
        public APS_spusk objSpusk;
        public APS_sheptalo objSheptalo;
        public APS_udarnik objUdarnik;

        public APS_razobshitel objRazobshitel;
        public APS_zamedlitel objZamedlitel;
        public APS_BulletEmmiter BulletEmmiterObj;
        public APS_vybrasyvatel objVybrasyvatel;

        public BulletFired objBullet;

        public override void Start() {
            // Both step counts are 4, and the two progress checks return true only for steps 1
            // through 4.
            attach_towin_step = 4;
            detach_towin_step = 4;
            // The list holds 17 parts and is filled before base.Start runs, so anything base.Start
            // does with details sees all of them.
            details.Add(APS_rama);
            details.Add(objSkoba);
            details.Add(objPerevodchik);
            details.Add(objZatvor);
            details.Add(objVozvrat);
            details.Add(objZaderjka);
            details.Add(objMagazin);
            details.Add(objZashelka);
            details.Add(objSheptalo);
            details.Add(objKurok);
            details.Add(objSpusk);
            details.Add(objUdarnik);
            details.Add(objRazobshitel);
            details.Add(objZamedlitel);
            details.Add(BulletEmmiterObj);
            details.Add(objVybrasyvatel);
            details.Add(objBullet);
            base.Start();
        }

        public override void StartGame(GameMode mode) {
            base.StartGame(mode);
            // gameMode is read after base.StartGame(mode). In firing mode the magazine is filled
            // to MAX_AMMO and reloads on detach. Every other mode loads one bullet with no reload.
            if (gameMode == GameMode.firing) {
                objMagazin.isReloadOnDetach = true;
                objMagazin.reloadBullets(objMagazin.MAX_AMMO);
            } else {
                if (gameMode != GameMode.attaching && gameMode != GameMode.tutorial_attach) {
                    // Outside the attaching modes, the bullet starts in the zatvor rather than in
                    // the magazine.
                    BulletEmmiterObj.OnZatvor();
                }
                objMagazin.isReloadOnDetach = false;
                objMagazin.reloadBullets(1);
            }
        }

        override protected void unsetTouchingLayers() {
            // The flag for vozvrat is true only while both the zatvor and vozvrat are not
            // detached. The spusk flag depends on the skoba being open.
            objVozvrat.unsetTouchingLayer(objZatvor.state != APS_zatvor.State.detached && objVozvrat.state != APS_vozvrat.State.detached);
            objPerevodchik.unsetTouchingLayer(!objZatvor.onFirePosition);
            objSpusk.unsetTouchingLayer(objSkoba.state == APS_skoba.State.open);
            objZatvor.unsetTouchingLayer(objZatvor.isFireBack);
        }
                
        override protected bool CheckAllAttached() {
            // A zatvor held on the zaderjka counts as attached just as much as a plain attached
            // one.
            if (objZatvor.state == APS_zatvor.State.attached || objZatvor.state == APS_zatvor.State.attached_zaderzka) {
                if (objSkoba.state == APS_skoba.State.close && objMagazin.state == APS_magazin.State.attached && objVozvrat.state == APS_vozvrat.State.attached && objPerevodchik.state == APS_perevodchik.State.hold) {
                    return true;
                }
            }
            return false;
        }
        override protected bool CheckAllDetached() {
            // The perevodchik counts as detached in any state other than hold, while
            // CheckAllAttached requires hold.
            if (objZatvor.state == APS_zatvor.State.detached && objMagazin.state == APS_magazin.State.detached && objVozvrat.state == APS_vozvrat.State.detached && objPerevodchik.state != APS_perevodchik.State.hold) {
                return true;
            }
            return false;
        }
        override protected bool checkDetachingProgress(int step) {
            // Step 1 is reached with the magazine out and the bullet still in the zatvor, while
            // the rest is assembled with the perevodchik in hold.
            if (step == 1 && objMagazin.state == APS_magazin.State.detached && objPerevodchik.state == APS_perevodchik.State.hold && BulletEmmiterObj.state == APS_BulletEmmiter.State.zatvor && objSkoba.state == APS_skoba.State.close && objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached) {
                return true;
            }

            // Step 2 is reached once the bullet has been emitted and the skoba, zatvor and vozvrat
            // are still in place.
            if (step == 2 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited && objSkoba.state == APS_skoba.State.close && objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached) {
                return true;
            }

            // Step 3 is reached once the zatvor is detached and the vozvrat is still attached.
            if (step == 3 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited && objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.attached) {
                return true;
            }

            // Step 4 is reached once the vozvrat is also detached and the skoba is open.
            if (step == 4 && objMagazin.state == APS_magazin.State.detached && BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited && objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.detached && objSkoba.state == APS_skoba.State.open) {
                return true;
            }

            return false;
        }
        override protected bool checkAttachingProgress(int step) {
            // Attaching step 1 is reached once the vozvrat is attached while the zatvor and
            // magazine are still out.
            if (step == 1 && objMagazin.state == APS_magazin.State.detached && objZatvor.state == APS_zatvor.State.detached && objVozvrat.state == APS_vozvrat.State.attached && BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited) {
                return true;
            }

            // Attaching step 2 adds an attached zatvor and a closed skoba.
            if (step == 2 && objSkoba.state == APS_skoba.State.close && objMagazin.state == APS_magazin.State.detached && objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached && BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited) {
                return true;
            }

            // Attaching step 3 adds the perevodchik in hold, and the magazine is still out.
            if (step == 3 && objSkoba.state == APS_skoba.State.close && objPerevodchik.state == APS_perevodchik.State.hold && objMagazin.state == APS_magazin.State.detached && objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached && BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited) {
                return true;
            }

            // Attaching step 4 is reached only when the magazine is attached as well. Every
            // attaching step requires the bullet to be emitted.
            if (step == 4 && objSkoba.state == APS_skoba.State.close && objPerevodchik.state == APS_perevodchik.State.hold && objMagazin.state == APS_magazin.State.attached && objZatvor.state == APS_zatvor.State.attached && objVozvrat.state == APS_vozvrat.State.attached && BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited) {
                return true;
            }

            return false;
        }

        public override void ToggleTransparent() {
            base.ToggleTransparent();
            // At level 0 all six parts are solid. At level 1 only the frame and zatvor turn
            // transparent. At level 2 all six are transparent. Any other level leaves the
            // materials unchanged.
            if (transparentLevel == 0) {
                APS_rama.GetComponent<Renderer>().material = solidAPSmaterial;
                objZatvor.GetComponent<Renderer>().material = solidAPSmaterial;
                objZaderjka.GetComponent<Renderer>().material = solidAPSmaterial;
                objUdarnik.GetComponent<Renderer>().material = solidAPSmaterial;
                objPerevodchik.GetComponent<Renderer>().material = solidAPSmaterial;
                objVybrasyvatel.GetComponent<Renderer>().material = solidAPSmaterial;
            }
            if (transparentLevel == 1) {
                APS_rama.GetComponent<Renderer>().material = transparentAPSmaterial;
                objZatvor.GetComponent<Renderer>().material = transparentAPSmaterial;
                objZaderjka.GetComponent<Renderer>().material = solidAPSmaterial;
                objUdarnik.GetComponent<Renderer>().material = solidAPSmaterial;
                objPerevodchik.GetComponent<Renderer>().material = solidAPSmaterial;
                objVybrasyvatel.GetComponent<Renderer>().material = solidAPSmaterial;
            }
            if (transparentLevel == 2) {
                APS_rama.GetComponent<Renderer>().material = transparentAPSmaterial;
                objZatvor.GetComponent<Renderer>().material = transparentAPSmaterial;
                objZaderjka.GetComponent<Renderer>().material = transparentAPSmaterial;
                objUdarnik.GetComponent<Renderer>().material = transparentAPSmaterial;
                objPerevodchik.GetComponent<Renderer>().material = transparentAPSmaterial;
                objVybrasyvatel.GetComponent<Renderer>().material = transparentAPSmaterial;
            }
        }
    }
}
