using System;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class PP19Tests : GameTest
    {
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

        void L(string w) { System.IO.File.AppendAllText("/tmp/augdraft/log.txt", w + $": {pp.gameState} step {pp.progress_step} pen {pp.penalty} mode {pp.gameMode} em {pp.pp19BulletEmmiterObj.state} mag {pp.pp19MagazineObj.state} ammo {pp.pp19MagazineObj.pp19MagazineBulletsObj.ammo_size} muz {pp.pp19MuzzleObj.state} cover {pp.pp19RecieverCloserObj.state} rec {pp.pp19RecoilObj.state} slider {pp.pp19SliderObj.state} {pp.pp19SliderObj.transform.position} hg {pp.pp19HandGuardObj.state} hammer {usm.ak74HammerObj.state} {usm.ak74HammerObj.transform.localEulerAngles} sel {usm.ak74SelectorObj.state} trig {usm.ak74TriggerObj.state} {usm.ak74TriggerObj.transform.localEulerAngles}\n"); }

        void Strip()
        {
            L("start");
            Touch(pp.pp19MagazineObj, new Vector3(1, 0, 0), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            L("mag");
            Touch(usm.ak74SelectorObj, Vector3.zero, new Vector3(Mathf.Sin(20 * Mathf.Deg2Rad), 0, Mathf.Cos(20 * Mathf.Deg2Rad)), Vector3.zero);
            Touch(pp.pp19SliderObj, Vector3.zero, new Vector3(1, 0, 0));
            L("slider back");
            Frames(3);
            L("slider fwd");
            Touch(usm.ak74TriggerObj, new Vector3(1, 0, 0), new Vector3(-1, 0, 1), Vector3.zero);
            L("trigger");
            Touch(pp.pp19MuzzleObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(-1, 0, 0));
            L("muzzle");
            Touch(pp.pp19RecieverCloserObj, new Vector3(0, 0, -1), new Vector3(1, 0, 1));
            L("cover");
            Touch(pp.pp19RecoilObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0));
            L("recoil");
            Touch(pp.pp19SliderObj, Vector3.zero, new Vector3(1, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 1));
            L("slider");
            Touch(pp.pp19HandGuardObj, Vector3.zero, new Vector3(-1, 0, 1), new Vector3(-1, 0, 1));
            L("hg");
        }

        [Fact]
        public void TheStripInTheTutorialsOrderEndsInAWinWithARecord()
        {
            System.IO.File.WriteAllText("/tmp/augdraft/log.txt", "");
            StartPP19("detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(0, pp.getPenalty());
            Assert.True(pp.guiCtrl.txtNewRecord.enabled);
            Assert.True(pp.getRoundTimer() > 0);
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).disassembling);
        }
    }
}
