using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WeaponFieldStrip.Player
{
    /// <summary>Does Unity's part: builds each scene as its saved scene would hand it over, and runs its frames.</summary>
    public static class Host
    {
        /// <summary>Weapon (a PrefsController.CurrentWeapon name) to its game controller and tutorial controller classes.</summary>
        public static readonly Dictionary<string, (string controller, string tutorial)> Weapons = new Dictionary<string, (string, string)>
        {
            // Keys double as PrefsController.CurrentWeapon names (parsed in StartWeapon) and as
            // the names of the weapons' scenes.
            ["ak"] = ("AKGameController", "AKTutorialAnimationController"),
            ["vss"] = ("VSSGameController", "VSSTutorialAnimationController"),
            ["aks74"] = ("AKS74GameController", "AKS74TutorialAnimationController"),
            ["sr3m"] = ("SR3MGameController", "SR3MTutorialAnimationController"),
            ["aks74u"] = ("AKS74UGameController", "AKS74UTutorialAnimationController"),
            ["m4a1"] = ("m4a1GameController", "m4a1TutorAnimationCtrl"),
            ["aps"] = ("APSGameController", "APSTutorialAnimationController"),
            ["apb"] = ("APBGameController", "APBTutorialAnimationController"),
            ["pm"] = ("PMGameController", "PMTutorAnimCtrl"),
            ["glock17"] = ("Glock17GameController", "Glock17TutorAnimCtrl"),
            ["m1911a1"] = ("m1911GameCtrl", "m1911AnimCtrl"),
            ["tt"] = ("ttGameCtrl", "ttAnimCtrl"),
            ["pp19"] = ("pp19GameCtrl", "pp19TutorCtrl"),
            ["aug"] = ("augGameCtrl", "augTutorCtrl"),
        };

        /// <summary>Elements given to each array field of a scene object.</summary>
        public const int ArraySize = 32;
        /// <summary>
        /// Seconds of game time per step: 50 steps make one second.
        /// </summary>
        public const float FrameTime = 0.02f;

        public static GameController Game { get; private set; }
        public static MainMenuCtrl Menu { get; private set; }
        public static Camera MainCamera { get; private set; }
        public static Text Info { get; private set; }

        static readonly List<Component> made = new List<Component>();
        static readonly Queue<Component> toFill = new Queue<Component>();
        static readonly List<GameObject> parts = new List<GameObject>();

        static Host()
        {
            // The static constructor runs once, so there is one handler: every scene load builds
            // that scene by its name, and names not handled below build nothing.
            SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);
        }

        public static Type GameType(string name)
        {
            // Null when the game's assembly holds no class by that name under Assets.Scripts.
            return typeof(GameController).Assembly.GetType("Assets.Scripts." + name);
        }

        /// <summary>Starts the program: the Init scene, or the language screen with its choice pressed ("russian",
        /// "english") that loads Init; run until the main menu is up.</summary>
        public static void Boot(string language = null)
        {
            Engine.Reset();
            Game = null;
            Menu = null;
            if (language == null) BuildScene("Init");
            else
            {
                ChooseLang choice = new GameObject("ChooseLang").AddComponent<ChooseLang>();
                if (language == "russian") choice.Russian();
                else choice.English();
            }
            // Waits at most ten frames for the MainMenu scene to be built, then steps one frame
            // more with the menu in place.
            for (int i = 0; i < 10 && !Menu; i++) Frames(1);
            Frames(1);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Step(FrameTime);
        }

        /// <summary>Does what the menu's buttons do: chooses the weapon, starts it in the mode; returns the weapon's
        /// game controller.</summary>
        public static GameController StartWeapon(string weapon, string mode)
        {
            if (!Weapons.ContainsKey(weapon)) throw new ArgumentException("no weapon " + weapon);
            // Enum.Parse is case-sensitive and throws on a name that is not in the enum; mode must
            // be a GameStartMode name.
            Menu.ChooseWeapon((int)Enum.Parse(typeof(PrefsController.CurrentWeapon), weapon));
            Menu.StartGame((int)Enum.Parse(typeof(MainMenuCtrl.GameStartMode), mode));
            // Game is whatever the weapon's scene has built in these two frames, and null if it
            // has not loaded.
            Frames(2);
            return Game;
        }

        static void BuildScene(string name)
        {
            // Cleared so no component of the scene before is shared into this one; Game and Menu
            // are cleared so a scene without them leaves both null.
            made.Clear();
            Game = null;
            Menu = null;
            // Init and MainMenu match in any case; Map and the weapon keys only as written.
            if (name.Equals("Init", StringComparison.OrdinalIgnoreCase))
            {
                Init init = new GameObject("Init").AddComponent<Init>();
                init.image = new GameObject("Image").AddComponent<Image>();
                init.spriteAds = new Sprite { name = "spriteAds" };
                init.spriteNoads = new Sprite { name = "spriteNoads" };
            }
            else if (name.Equals("MainMenu", StringComparison.OrdinalIgnoreCase))
            {
                Menu = new GameObject("MainMenu").AddComponent<MainMenuCtrl>();
                // the chosen weapon's description, read from its info text
                Info = new GameObject("Info", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
                Info.gameObject.AddComponent<i18nController>().useResource = true;
            }
            else if (name == "Map")
            {
                // the map screen: its image zooms from its own size up to four times it
                zoomMaps map = new GameObject("Map", typeof(RectTransform)).AddComponent<zoomMaps>();
                map.minScale = Vector3.one;
                map.maxScale = Vector3.one * 4;
            }
            else if (Weapons.TryGetValue(name, out var classes))
            {
                // The scene's name is the weapon's key; with no tutorial class by that name
                // GameType gives null and no tutorial object is made.
                BuildWeapon(GameType(classes.controller), GameType(classes.tutorial));
            }
        }

        static void BuildWeapon(Type controller, Type tutorial)
        {
            GameObject cameraObj = new GameObject("Main Camera") { tag = "MainCamera" };
            cameraObj.transform.position = new Vector3(0, 10, 0);
            cameraObj.transform.rotation = Quaternion.Euler(90, 0, 0);
            MainCamera = cameraObj.AddComponent<Camera>();
            // Ten units above the origin and turned 90° about x, so the camera looks straight down
            // the y axis.
            made.Add(cameraObj.AddComponent<CameraController>());

            GameObject gameObj = new GameObject("GameController");
            Game = (GameController)gameObj.AddComponent(controller);
            gameObj.AddComponent<AudioSource>();
            made.Add(Game);
            made.Add(new GameObject("GUIController").AddComponent<GUIController>());
            made.Add(new GameObject("MultiTouchController").AddComponent<MultiTouchController>());
            if (tutorial != null)
            {
                GameObject tutorObj = new GameObject("TutorialAnimation");
                tutorObj.AddComponent<Animation>();
                made.Add(tutorObj.AddComponent(tutorial));
            }
            // Collects every part NewPart creates while filling; those not taken by an array owner
            // go under "Weapon" below.
            parts.Clear();
            // Breadth-first: each component Make creates is queued and filled in turn, so the loop
            // ends only once every component made for this scene has had its fields filled.
            foreach (Component c in made.ToList()) toFill.Enqueue(c);
            while (toFill.Count > 0) Fill(toFill.Dequeue());

            // the weapon's objects hang under the weapon's model (the parts read their parent's axes)
            Transform weapon = new GameObject("Weapon").transform;
            // PM and TT look this object up by name and walk its children, so the parts must be
            // under it before LayOut runs.
            foreach (GameObject part in parts) part.transform.parent = weapon;
            // After filling and parenting, since the layouts read positions the parts already
            // have.
            Layouts.LayOut(Game);
            // the end menu's result panel holds the round's figures, the medal and the new record notice
            GUIController gui = Game.guiCtrl;
            foreach (Component c in new Component[] { gui.textTimerBig, gui.textPenaltyBig, gui.textResultBig, gui.textPointsBig, gui.imgMedal, gui.txtNewRecord })
            {
                c.transform.parent = gui.ResultPanel.transform;
            }
            // resume is on the black menu, the transparency and time scale buttons on the in-game menu
            gui.btnResume.transform.parent = gui.inGameBlackMenu.transform;
            // Chained assignment: both buttons go under the transparent menu.
            gui.btnTransparent.transform.parent = gui.btnTimeScale.transform.parent = gui.inGameTransparentMenu.transform;
        }

        // every public field that holds a GameObject, a Transform, a component or an asset gets its own
        static void Fill(Component owner)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            // Walks the class chain up to, but not into, MonoBehaviour; DeclaredOnly lists each
            // field once, at the class that declares it.
            for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                fields.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            }
            foreach (FieldInfo f in fields)
            {
                // A field that already holds a value keeps it; a Unity object that compares false
                // (destroyed) counts as empty and is filled again.
                if (f.GetValue(owner) is object value && !(value is UnityEngine.Object o && !o)) continue;
                // Fields a weapon's controller class declares itself get objects of their own;
                // fields of GameController and of every other component may share one already
                // made.
                bool own = owner is GameController && f.DeclaringType != typeof(GameController);
                if (f.FieldType.IsArray)
                {
                    Type element = f.FieldType.GetElementType();
                    // Arrays of non-Unity elements are left null.
                    if (!typeof(UnityEngine.Object).IsAssignableFrom(element)) continue;
                    Array array = Array.CreateInstance(element, ArraySize);
                    // Elements are always made with own true, so none is shared; they are named by
                    // field and index, e.g. "bulletPositions0" to "bulletPositions31".
                    for (int i = 0; i < ArraySize; i++) array.SetValue(Make(element, f.Name + i, true), i);
                    // lists of points and rounds are nested under their owner, as the saved scenes have them
                    foreach (object e in array)
                    {
                        GameObject g = e is Transform tr ? tr.gameObject : e as GameObject;
                        if (g == null) continue;
                        // GameObject and Transform elements go under their owner and leave parts,
                        // so they do not also move under "Weapon"; elements of other component
                        // types stay in parts.
                        g.transform.parent = owner.transform;
                        parts.Remove(g);
                    }
                    f.SetValue(owner, array);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(owner, Make(f.FieldType, f.Name, own));
                }
            }
        }

        static object Make(Type type, string name, bool own)
        {
            if (type == typeof(GameObject))
            {
                // GameObject fields always get a new part, never a shared one.
                GameObject bounds = NewPart(name);
                // a part's own bounds hold a second point too (APS_udarnik.Block reads GetChild(1))
                if (name == nameof(DetailController.moveBoundsObj))
                {
                    // A second child, reached as GetChild(1) and half as far out as the "_end"
                    // child that stays GetChild(0).
                    GameObject second = new GameObject(name + "_end2");
                    second.transform.parent = bounds.transform;
                    second.transform.localPosition = new Vector3(0.5f, 0, 0);
                }
                return bounds;
            }
            // a position object is a plain detail, as the pins that a spring drags keep in their own bounds
            if (type == typeof(Transform)) return NewPart(name).AddComponent<DetailController>().transform;
            if (!typeof(Component).IsAssignableFrom(type))
            {
                // An abstract asset type is left null; any other is built by its parameterless
                // constructor and named after its field.
                if (type.IsAbstract) return null;
                object asset = Activator.CreateInstance(type);
                if (asset is UnityEngine.Object named) named.name = name;
                return asset;
            }
            Type kind = WeaponsOwn(type);
            // the game's own parts are shared by those that name them, but a plain DetailController (a point, a zone) is
            // each field's own, as are the engine's (texts, images)
            if (!own && type.Assembly == typeof(GameController).Assembly)
            {
                // Sharing order: a made component of the type whose object bears the field's name,
                // else one of exactly the weapon's kind (never a plain DetailController), else the
                // only made component of that kind; with none of these a new one is made.
                Component existing = made.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.name == name)
                    ?? made.FirstOrDefault(c => c.GetType() == kind && kind != typeof(DetailController));
                List<Component> assignable = made.Where(kind.IsInstanceOfType).ToList();
                if (existing == null && assignable.Count == 1) existing = assignable[0];
                if (existing != null) return existing;
            }
            type = kind;
            // An abstract kind gets nothing, and the field stays null.
            if (type.IsAbstract) return null;
            GameObject obj = NewPart(name);
            // Detail controllers go on the "Touching" layer; TT moves only parts still on layer 0
            // onto layer 9.
            if (typeof(DetailController).IsAssignableFrom(type)) obj.layer = LayerMask.NameToLayer("Touching");
            // NewPart already adds a Renderer, colliders, a Rigidbody and an AudioSource, so a
            // field of one of those types gets the one already there.
            Component component = obj.GetComponent(type) ?? obj.AddComponent(type);
            // Kept in made so later fields can share it, and queued so its own fields are filled
            // too.
            made.Add(component);
            toFill.Enqueue(component);
            return component;
        }

        // a part typed by a shared class carries the weapon's own kind named after it (m4a1BulletEmmiter, PM_BulletEmmiter,
        // SR3MCevio for VSSCevio, APB_zatvor for APS_zatvor), or the kind of the weapon it derives from (VSSBulletEmmiter
        // on the SR-3M)
        static Type WeaponsOwn(Type type)
        {
            // Game is set before filling starts, so the weapon's class is walked; with no game the
            // loop does not run and the type comes back as it is.
            for (Type c = Game ? Game.GetType() : typeof(GameController); c != typeof(GameController); c = c.BaseType)
            {
                // Strips the controller suffix to get the weapon's prefix: "APSGameController"
                // gives "APS", "m1911GameCtrl" gives "m1911".
                string weapon = Regex.Replace(c.Name, "Game(Controller|Ctrl)$", "");
                // On APBGameController the prefix "APB" matches APB_zatvor for APS_zatvor: the
                // rest "_zatvor", less its "_", is "zatvor", and "APS_zatvor" ends with it. The
                // first match wins; with none the base controller's prefix is tried next.
                Type own = type.Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(type) && t.Name.Length > weapon.Length
                    && t.Name.StartsWith(weapon) && type.Name.EndsWith(t.Name.Substring(weapon.Length).TrimStart('_')));
                if (own != null) return own;
            }
            return type;
        }

        // a scene object as the saved scenes have them: one child (a bounds end, a zone too), a mesh, colliders, a body and a sound source
        static GameObject NewPart(string name)
        {
            GameObject obj = new GameObject(name);
            parts.Add(obj);
            GameObject child = new GameObject(name + "_end");
            child.transform.parent = obj.transform;
            // This "_end" child is GetChild(0) of every part, which the layouts use as the far end
            // of a bounds object; it starts 1 along the part's x.
            child.transform.localPosition = new Vector3(1, 0, 0);
            // an end is a scene object too: some are rounds (drawn), some a point moving on its owner's bounds
            child.AddComponent<Renderer>();
            child.AddComponent<BoxCollider>();
            child.AddComponent<DetailController>().moveBoundsObj = obj;
            obj.AddComponent<Renderer>();
            obj.AddComponent<MeshFilter>().mesh = new Mesh { name = name };
            obj.AddComponent<BoxCollider>();
            obj.AddComponent<MeshCollider>();
            obj.AddComponent<CapsuleCollider>();
            obj.AddComponent<CapsuleCollider>();
            obj.AddComponent<BoxCollider>();
            // held by the scripts where they rest: a body falls on what it touches only once a finger lets it go
            obj.AddComponent<Rigidbody>().isKinematic = true;
            obj.AddComponent<AudioSource>();
            return obj;
        }

        /// <summary>Presses a HUD button (GUIController's action* methods) or Escape; false, and nothing done, when the
        /// button is not shown (none is once the weapon's scene is left).</summary>
        public static bool Press(string action)
        {
            // A destroyed controller compares false too, so outside a weapon's scene nothing is
            // pressed.
            if (!Game) return false;
            GUIController gui = Game.guiCtrl;
            GameObject button = action == "resume" ? gui.btnResume : action == "transparent" ? gui.btnTransparent
                : action == "timescale" ? gui.btnTimeScale : null;
            // Only resume, transparent and timescale are checked for being shown; every other
            // action goes through whenever a game exists.
            if (button && !button.activeInHierarchy) return false;
            switch (action)
            {
                case "pause": gui.actionPause(); break;
                case "resume": gui.actionResume(); break;
                case "replay": gui.actionReplay(); break;
                case "flip": gui.actionFlip(); break;
                case "transparent": gui.actionToggleTransparentLevel(); break;
                case "timescale": gui.actionToggleTimeScaleLevel(); break;
                case "menu": gui.actionGoToMainMenu(); break;
                case "escape":
                    // Held down for exactly one frame, then let go, so it reads as one press.
                    Input.SetKey(KeyCode.Escape, true);
                    Frames(1);
                    Input.SetKey(KeyCode.Escape, false);
                    break;
                default: throw new ArgumentException("no action " + action);
            }
            return true;
        }

        static bool Visible(Text text)
        {
            return text && text.enabled && text.gameObject.activeInHierarchy;
        }

        static string Shown(Text text)
        {
            // A missing or hidden text reads as empty, and Describe leaves empty figures out.
            return Visible(text) ? text.text : "";
        }

        /// <summary>The game's state as the screen shows it.</summary>
        public static string Describe()
        {
            if (!Game) return "scene: " + SceneManager.GetActiveScene().name;
            GUIController gui = Game.guiCtrl;
            StringBuilder s = new StringBuilder();
            s.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            s.AppendLine(string.Format("state: {0}, mode: {1}, timer: {2}, penalty: {3}, field strip: {4}, step: {5}, time scale: {6}",
                Game.gameState, Game.gameMode, Game.getRoundTimer(), Game.getPenalty(), Game.field_strip_state, Game.progress_step, Game.TimeScale));
            s.AppendLine("tutorial: " + Shown(gui.txtTutorHelp));
            // The end menu is read only while the black menu itself is active.
            if (gui.inGameBlackMenu.activeSelf)
            {
                // the figures as they read, the notices by what they are
                var notices = new[] { (gui.txtNewRecord, "new record"), (gui.txtPause, "pause"), (gui.txtGameOver, "game over"),
                    (gui.txtTutorSuccess, "tutorial complete") };
                s.AppendLine("end menu: " + string.Join(" | ", new[] { gui.textTimerBig, gui.textPenaltyBig, gui.textResultBig, gui.textPointsBig }
                    .Select(Shown).Where(t => t != "").Concat(notices.Where(n => Visible(n.Item1)).Select(n => n.Item2))));
                if (gui.ResultPanel.activeSelf && gui.imgMedal.sprite) s.AppendLine("medal: " + gui.imgMedal.sprite.name);
            }
            // Drops the last line break.
            return s.ToString().TrimEnd();
        }

        /// <summary>What the main menu holds: records, medals and points per weapon, achievements, language.</summary>
        public static string DescribeMenu()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            s.AppendLine("version: " + Init.version + ", language: " + i18nController.current_lang + ", runs: " + PrefsController.runCounter);
            // Info exists only once the main menu has been built.
            s.AppendLine("weapon: " + PrefsController.currentWeapon + (Info ? " - " + Info.text.Trim() : ""));
            foreach (PrefsController.CurrentWeapon w in Enum.GetValues(typeof(PrefsController.CurrentWeapon)))
            {
                ResultsController.Result r = ResultsController.getResult(w);
                ResultsController.PtResult p = ResultsController.getPtResult(w);
                ResultsController.MedalResult m = ResultsController.getMedalResult(w);
                // Weapon name padded to 8 characters, then result, points and medal for
                // assembling, for disassembling and for both in one run.
                s.AppendLine(string.Format("{0,-8}{1} {2} {3} | {4} {5} {6} | {7} {8} {9}", w,
                    r.assembling, p.assembling, m.assembling, r.disassembling, p.disassembling, m.disassembling,
                    r.disassembling_assembling, p.disassembling_assembling, m.disassembling_assembling));
            }
            // The total counts achievement points on top of the weapons' points.
            s.AppendLine("points: " + (ResultsController.getOverallPtResults() + AchievementsCtrl.getUnlockedPoints()));
            s.AppendLine("achievements:");
            s.Append(AchievementsCtrl.getUnlockedRichText());
            return s.ToString().TrimEnd();
        }
    }
}
