using System;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class M4A1Tests : GameTest
    {
        // each step of M4A1_Tutor_dis: the parts' own moves, then the step report that the part makes
        static readonly Action<m4a1GameController>[] StripSteps =
        {
            g => { g.MagazinObj.Push(); g.MagazinObj.Detach(); g.moveDetachingProgress(1); },
            g => { g.ZatvornayaRamaObj.AttachZaderjka(); g.BulletEmmiterObj.Emmit(); g.ZatvornayaRamaObj.Attach(); g.KurokObj.Release(); Frames(1); },
            g => { g.BackPin.Release(); g.LowerObj.AttachRotate(); g.moveDetachingProgress(3); },
            g => { g.SpringDampferObj.PreAttach(); g.SpringDampferObj.Detach(); g.moveDetachingProgress(4); },
            g => { g.RychagObj.Detach(); g.ZatvornayaRamaObj.DetachByRychag(); },
            g => g.UdarnikObj.Detach(),
            g => { g.ZatvorPinObj.Detach(); g.ZatvorObj.Detach(); },
        };

        // each step of M4A1_Tutor_ass
        static readonly Action<m4a1GameController>[] AssembleSteps =
        {
            g => { g.ZatvorObj.Attach(); g.ZatvorPinObj.Attach(); },
            g => g.UdarnikObj.Attach(),
            g => { g.RychagObj.Attach(); g.ZatvornayaRamaObj.Attach(); g.moveAttachingProgress(3); },
            g => { g.SpringDampferObj.PreAttach(); g.SpringDampferObj.Attach(); g.moveAttachingProgress(4); },
            g => { g.LowerObj.Attach(); g.moveAttachingProgress(5); },
            g => g.BackPin.onTouchDown(Vector3.zero, Vector3.zero, 0),
            g => { g.MagazinObj.AttachMove(); g.MagazinObj.Attach(); g.moveAttachingProgress(7); },
        };

        public M4A1Tests()
        {
            m4a1GameController.wasJamed = false;
        }

        static m4a1GameController Play(string mode)
        {
            m4a1GameController g = (m4a1GameController)Start("m4a1", mode);
            Host.Press("resume");
            Frames(25);
            return g;
        }

        static void Run(m4a1GameController g, Action<m4a1GameController>[] steps)
        {
            foreach (var step in steps)
            {
                step(g);
                Frames(5);
            }
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            m4a1GameController g = Play("detaching");
            Run(g, StripSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling);
            Assert.True(g.getRoundTimer() > 0);
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenalty()
        {
            m4a1GameController g = Play("detaching");
            StripSteps[2](g);

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void AssemblyInTheTutorialsOrderWins()
        {
            m4a1GameController g = Play("attaching");
            Run(g, AssembleSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            m4a1GameController g = Play("detaching_attaching");
            Run(g, StripSteps);
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Run(g, AssembleSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling);
        }

        // a finger on the part: down where the part is, moved by `by` over `steps` frames, then lifted
        static void Drag(DetailController part, Vector3 by, int steps = 10)
        {
            Vector3 at = part.transform.position;
            part.onTouchDown(at, at, 1);
            for (int i = 1; i <= steps; i++)
            {
                part.onTouch(at + by * i / steps);
                Frames(1);
            }
            part.onTouchUp();
            Frames(1);
        }

        // a finger pressing a button part and letting it go
        static void Press(DetailController part)
        {
            part.onTouchDown(part.transform.position, part.transform.position, 1);
            Frames(1);
            part.onTouchUp();
            Frames(1);
        }

        // the finger on the trigger's face pulls it back as far as it goes, and holds it
        static void PullTrigger(m4a1Kryuchok trigger)
        {
            Vector3 face = trigger.transform.position + trigger.transform.forward;
            trigger.onTouchDown(face, face, 1);
            Vector3 pulled = trigger.transform.position + Quaternion.Euler(trigger.unBlockedAngle) * Vector3.forward;
            trigger.onTouch(pulled);
            trigger.onTouch(pulled);
            Frames(5);
        }

        // the empty magazine out, a full one (the magazine's own reload) in, and the bolt catch released
        static void Reload(m4a1GameController g)
        {
            m4a1Magazin magazine = g.MagazinObj;
            Press(g.ZashyolkaMagObj);
            Drag(magazine, Vector3.right);
            Assert.Equal(m4a1Magazin.State.detached, magazine.state);
            magazine.OnCollision(new Collision { collider = magazine.reloadObject.GetComponent<Collider>() });
            Assert.Equal(30, magazine.ammo_size);
            Drag(magazine, Vector3.forward * 2);
            Drag(magazine, Vector3.left);
            Assert.Equal(m4a1Magazin.State.attached, magazine.state);
            Assert.Equal(BulletEmmiter.State.magazin, g.BulletEmmiterObj.state);
            Press(g.ZaderjkaObj);
        }

        [Fact]
        public void TheHandleChambersARoundTheTriggerFiresItAndTheCycleChambersTheNextForASecondShot()
        {
            m4a1GameController g = Play("firing");
            BulletEmmiter round = g.BulletEmmiterObj;
            m4a1ZatvornayaRama rama = g.ZatvornayaRamaObj;
            Vector3 rest = rama.transform.position;
            Frames(50);
            Assert.Equal(rest, rama.transform.position);
            Assert.Equal(m4a1Perevodchic.State.multi, g.PerevodchicObj.state);
            g.PerevodchicObj.transform.localEulerAngles = g.PerevodchicObj.singleAngle;
            Frames(5);
            Assert.Equal(m4a1Perevodchic.State.single, g.PerevodchicObj.state);

            Drag(g.RychagObj, Vector3.right);
            Frames(20);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(29, g.MagazinObj.ammo_size);
            Assert.Equal(rest, rama.transform.position);
            Assert.Equal(m4a1Kurok.State.trigged, g.KurokObj.state);

            PullTrigger(g.KryuchokObj);
            Frames(30);
            Assert.Equal(1, rama.firecounter);
            Assert.True(round.bulletPoolObj.shells[0].gameObject.activeSelf);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(28, g.MagazinObj.ammo_size);
            Assert.Equal(rest, rama.transform.position);

            g.KryuchokObj.onTouchUp();
            Frames(5);
            PullTrigger(g.KryuchokObj);
            Frames(30);
            Assert.Equal(2, rama.firecounter);
            Assert.Equal(27, g.MagazinObj.ammo_size);
        }

        [Fact]
        public void AutomaticFireEmptiesMagazinesUntilItJamsTheForwardAssistClearsItAndTheMenuUnlocksJamedM4A1()
        {
            m4a1GameController g = Play("firing");
            m4a1ZatvornayaRama rama = g.ZatvornayaRamaObj;
            Drag(g.RychagObj, Vector3.right);
            Frames(20);
            PullTrigger(g.KryuchokObj);
            int magazines = 1;
            for (int i = 0; i < 2000 && !rama.isJam; i++)
            {
                Frames(1);
                // the carrier held open on the bolt catch: the magazine is empty
                if (g.ZaderjkaObj.state == m4a1Zaderjka.State.set_on && !rama.isFireBack && rama.transform.position == rama.attachedPoint2Zaderjka.position)
                {
                    Assert.Equal(0, g.MagazinObj.ammo_size);
                    Reload(g);
                    magazines++;
                }
            }
            Assert.True(rama.isJam);
            Assert.Equal(rama.FIRES_TO_JAM, rama.firecounter);
            Assert.InRange(magazines, 3, 6);
            Assert.True(m4a1GameController.wasJamed);

            // stuck short of closing: the trigger does nothing until the forward assist pushes the carrier home
            g.KryuchokObj.onTouchUp();
            Frames(20);
            Assert.NotEqual(rama.attachedPoint2Attached.position, rama.transform.position);
            Drag(g.ForwardAssistObj, Vector3.left, 1);
            Assert.False(rama.isJam);
            Assert.Equal(rama.attachedPoint2Attached.position, rama.transform.position);

            Host.Press("menu");
            Frames(2);
            Assert.True(AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.JamedM4A1).isUnlocked);
            Assert.Contains(i18nController.achieveJamedM4A1, Host.DescribeMenu());
        }

        [Fact]
        public void OpticsAndSilencerShowInFiringOnlyWhenTheAccessoryIsUnlocked()
        {
            m4a1GameController g = Play("firing");
            Assert.False(g.OpticsObj.gameObject.activeSelf);
            Assert.False(g.SilencerObj.gameObject.activeSelf);

            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isM4A1Acessory);
            Host.Press("replay");
            Assert.True(g.OpticsObj.gameObject.activeSelf);
            Assert.True(g.SilencerObj.gameObject.activeSelf);
        }

        [Theory]
        [InlineData("tutorial_detach")]
        [InlineData("tutorial_attach")]
        public void EachTutorialShowsItsStepsTextAndMovesOnWithTheStep(string mode)
        {
            m4a1GameController g = Play(mode);
            bool detach = mode == "tutorial_detach";
            string[] texts = detach ? i18nController.M4A1_Tutor_dis : i18nController.M4A1_Tutor_ass;
            Assert.Contains("tutorial: " + texts[0], Host.Describe());

            (detach ? StripSteps : AssembleSteps)[0](g);
            Assert.Contains("tutorial: " + texts[1], Host.Describe());
            Assert.Equal(1, g.progress_step);
        }
    }
}
