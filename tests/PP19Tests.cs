using System;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class PP19Tests : GameTest
    {
        const int ConnectLayer = 9;
        pp19GameCtrl pp;
        ak74_USM usm;

        // the PP-19's scene laid out as the saved one before its first frame: bounds, pins and angles where the parts meet
        void StartPP19(string mode)
        {
            Boot();
            Host.Menu.ChooseWeapon((int)PrefsController.CurrentWeapon.pp19);
            Host.Menu.StartGame((int)Enum.Parse(typeof(MainMenuCtrl.GameStartMode), mode));
            Frames(1);
            pp = (pp19GameCtrl)Host.Game;
            usm = pp.ak74USMObj;
            pp.pp19MagazineObj.toAngle = pp.pp19RecieverCloserObj.toAngle = usm.ak74TriggerObj.toAngle = new Vector3(0, 30, 0);
            usm.ak74TriggerObj.onBackSearAngle = new Vector3(0, 10, 0);
            Hang(usm.ak74TriggerObj.HitchPoint, usm.ak74TriggerObj.transform, new Vector3(0, 0, 1));
            usm.ak74TriggerObj.CockedZoneObj.transform.position = new Vector3(0.5f, 0, 0.866f);
            usm.ak74TriggerObj.CockedZoneObj.size = Vector3.one * 0.2f;
            usm.ak74AutoSearObj.SearCockedZoneObj.transform.position = usm.ak74BackSearObj.CockedZoneObj.transform.position = new Vector3(0, 5, 0);
            usm.ak74HammerObj.frontSearAngle = new Vector3(0, 20, 0);
            usm.ak74HammerObj.backSearAngle = new Vector3(0, 40, 0);
            usm.ak74HammerObj.autoSearAngle = new Vector3(0, 50, 0);
            usm.ak74HammerObj.toAngle = new Vector3(0, 60, 0);
            usm.ak74SelectorObj.toAngle = new Vector3(0, 40, 0);
            usm.ak74SelectorObj.multiAngle = new Vector3(0, 20, 0);
            usm.ak74SelectorObj.preholdAngle = new Vector3(0, 30, 0);
            pp19Slider slider = pp.pp19SliderObj;
            slider.reloadBounds.transform.position = new Vector3(1, 0, 0);
            slider.predetachedBounds.transform.position = new Vector3(2, 0, 0);
            slider.detachedBounds.transform.GetChild(0).localPosition = new Vector3(3, 0, 0);
            Hang(pp.pp19BulletEmmiterObj.ZatvorBulletPos.gameObject, slider.transform, Vector3.zero);
            Hang(usm.ak74HammerObj.objSlidePusherPoint, slider.transform, new Vector3(0, 0, 1));
            pp.pp19BulletEmmiterObj.magazinBounds.transform.position = new Vector3(0.5f, 0, 0);
            Hang(new GameObject("feed"), pp.pp19BulletEmmiterObj.magazinBounds.transform.GetChild(0), new Vector3(-1.1f, 0, 0));
            pp.pp19RecoilObj.preattachedBounds.transform.position = new Vector3(1, 0, 0);
            pp.pp19RecoilObj.preattachedBounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 0);
            pp.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 1);
            pp.pp19HandGuardObj.detachedBounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 1);
            foreach (GameObject zone in new[] { pp.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).gameObject,
                slider.predetachedBounds.transform.GetChild(0).gameObject, pp.pp19RecoilObj.ConnectZone,
                pp.pp19RecieverCloserObj.predetachedBounds, pp.pp19MuzzleObj.predetachedBounds, pp.pp19MagazineObj.predetachedBounds })
            {
                zone.layer = ConnectLayer;
            }
            Frames(2);
            Host.Press("pause");
            Host.Press("resume");
        }

        static void Hang(GameObject obj, Transform parent, Vector3 localPosition)
        {
            obj.transform.parent = parent;
            obj.transform.localPosition = localPosition;
        }

        // a finger put on the part at its position + from, moved by each move a frame, then lifted
        static void Touch(DetailController part, Vector3 from, params Vector3[] moves)
        {
            Vector3 t = part.transform.position + from;
            part.onTouchDown(t, part.transform.position, 1);
            foreach (Vector3 m in moves)
            {
                t += m;
                part.onTouch(t);
                Frames(1);
            }
            part.onTouchUp();
        }

        static void Put(DetailController part, Vector3 position, params Vector3[] moves)
        {
            part.transform.position = position;
            Touch(part, Vector3.zero, moves);
        }

        void Strip()
        {
            Touch(pp.pp19MagazineObj, new Vector3(1, 0, 0), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Touch(usm.ak74SelectorObj, Vector3.zero, new Vector3(Mathf.Sin(20 * Mathf.Deg2Rad), 0, Mathf.Cos(20 * Mathf.Deg2Rad)), Vector3.zero);
            Touch(pp.pp19SliderObj, Vector3.zero, new Vector3(1, 0, 0));
            Frames(3);
            Touch(usm.ak74TriggerObj, new Vector3(1, 0, 0), new Vector3(-1, 0, 1), Vector3.zero);
            Touch(pp.pp19MuzzleObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(-1, 0, 0));
            Touch(pp.pp19RecieverCloserObj, new Vector3(0, 0, -1), new Vector3(1, 0, 1));
            Touch(pp.pp19RecoilObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0));
            Touch(pp.pp19SliderObj, Vector3.zero, new Vector3(1, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 1));
            Touch(pp.pp19HandGuardObj, Vector3.zero, new Vector3(-1, 0, 1), new Vector3(-1, 0, 1));
        }

        [Fact]
        public void TheStripInTheTutorialsOrderEndsInAWinWithARecord()
        {
            StartPP19("detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(0, pp.getPenalty());
            Assert.True(pp.guiCtrl.txtNewRecord.enabled);
            Assert.True(pp.getRoundTimer() > 0);
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).disassembling);
        }

        void Assemble()
        {
            Put(pp.pp19HandGuardObj, pp.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).position, new Vector3(1, 0, -1), new Vector3(1, 0, -1));
            Put(pp.pp19SliderObj, pp.pp19SliderObj.predetachedBounds.transform.GetChild(0).position, new Vector3(-1, 0, -1), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Touch(pp.pp19RecoilObj, Vector3.zero, new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Frames(4);
            Put(pp.pp19RecieverCloserObj, pp.pp19RecieverCloserObj.predetachedBounds.transform.position, new Vector3(-1, 0, 0));
            Touch(pp.pp19RecieverCloserObj, new Vector3(0, 0, 1), new Vector3(1, 0, -1));
            Touch(usm.ak74TriggerObj, new Vector3(1, 0, 0), new Vector3(-1, 0, 1), Vector3.zero);
            Frames(3);
            Touch(usm.ak74SelectorObj, Vector3.zero, new Vector3(1, 0, 0), Vector3.zero);
            Put(pp.pp19MuzzleObj, pp.pp19MuzzleObj.predetachedBounds.transform.position, new Vector3(1, 0, 0), new Vector3(1, 0, 0));
            Put(pp.pp19MagazineObj, pp.pp19MagazineObj.predetachedBounds.transform.position, Vector3.zero, Vector3.zero, Vector3.zero, new Vector3(1, 0, 1), new Vector3(1, 0, -2), new Vector3(0, 0, 2));
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenalty()
        {
            StartPP19("detaching");
            Touch(pp.pp19MuzzleObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(-1, 0, 0));

            Assert.Equal(pp19Muzzle.State.detached, pp.pp19MuzzleObj.state);
            Assert.Equal(0.5f, pp.getPenalty());
            Assert.Equal(GameController.GameState.playing, pp.gameState);
        }

        [Fact]
        public void AssemblyInOrderEndsInAWin()
        {
            StartPP19("attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(0, pp.getPenalty());
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            StartPP19("detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, pp.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).disassembling_assembling);
        }

        [Fact]
        public void FiringFiresARoundAndTheMagazineHoldsOneLess()
        {
            StartPP19("firing");
            int ammo = pp.pp19MagazineObj.pp19MagazineBulletsObj.ammo_size;
            Touch(usm.ak74SelectorObj, Vector3.zero, new Vector3(Mathf.Sin(20 * Mathf.Deg2Rad), 0, Mathf.Cos(20 * Mathf.Deg2Rad)), Vector3.zero);
            Touch(pp.pp19SliderObj, Vector3.zero, new Vector3(1, 0, 0));
            Frames(3);
            Assert.Equal(BulletEmmiter.State.zatvor, pp.pp19BulletEmmiterObj.state);
            Touch(usm.ak74TriggerObj, new Vector3(1, 0, 0), new Vector3(-1, 0, 1), Vector3.zero);

            BulletShell thrown = pp.pp19BulletEmmiterObj.bulletPoolObj.shells[0];
            Assert.True(thrown.gameObject.activeSelf);
            Assert.Same(thrown.shellMesh, thrown.GetComponent<MeshFilter>().mesh);
            Assert.Equal(ammo - 1, pp.pp19MagazineObj.pp19MagazineBulletsObj.ammo_size);
        }

        [Fact]
        public void TheSilencerAndOpticsComeInFiringOnlyOnceUnlocked()
        {
            StartPP19("firing");
            Assert.False(pp.pp19SilencerObj.gameObject.activeSelf);
            Assert.False(pp.pp19OpticsObj.gameObject.activeSelf);

            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isPP19Acessory);
            Host.Press("replay");
            Assert.True(pp.pp19SilencerObj.gameObject.activeSelf);
            Assert.True(pp.pp19OpticsObj.gameObject.activeSelf);
        }

        [Fact]
        public void TheTutorialOfTheStripShowsEachStepsText()
        {
            StartPP19("tutorial_detach");
            Assert.Equal(i18nController.PP19_Tutor_dis[0], pp.guiCtrl.txtTutorHelp.text);
            Touch(pp.pp19MagazineObj, new Vector3(1, 0, 0), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));

            Assert.Equal(i18nController.PP19_Tutor_dis[1], pp.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.playing, pp.gameState);
        }

        [Fact]
        public void TheTutorialOfTheAssemblyShowsEachStepsText()
        {
            StartPP19("tutorial_attach");
            Assert.Equal(i18nController.PP19_Tutor_ass[0], pp.guiCtrl.txtTutorHelp.text);
            Put(pp.pp19HandGuardObj, pp.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).position, new Vector3(1, 0, -1), new Vector3(1, 0, -1));

            Assert.Equal(i18nController.PP19_Tutor_ass[1], pp.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.playing, pp.gameState);
        }
    }
}