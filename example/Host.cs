// The host: does the part of the Unity player (project settings, build settings, Resources, the frame loop) and reads
// typed commands. Tests call Boot once per test, then Run for each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Host
    {
        public const int OpeningIndex = 0, MainIndex = 1, GameIndex = 2, BossDemoIndex = 3;
        public const string Commands = "commands: call Type[#object] Method [args] | drag dx dy [hold] | drag From[#object] To[#object] | wait seconds | show | quit";

        static bool settingsDone;

        static bool quit;

        // "quit" was typed, or the game asked the player to quit (the settings' reset does)
        public static bool QuitRequested => quit || Application.quitRequested;

        // A fresh world on the given save folder: settings, scenes, Resources, then scene 0 runs until the menu is up.
        public static string Boot(string dataDir)
        {
            return Capture(() =>
            {
                Engine.SendToAll("OnApplicationQuit");
                Engine.Reset();
                Kit.Clear();
                shown.Clear();
                quit = false;
                Directory.CreateDirectory(dataDir);
                Application.persistentDataPath = Path.GetFullPath(dataDir);
                Application.quitRequested = false;
                Application.systemLanguage = SystemLanguage.English;
                Screen.width = 1242;
                Screen.height = 2208;
                ProjectSettingsOnce();
                SceneManager.Register(OpeningIndex, "opening", OpeningScene.Build);
                SceneManager.Register(MainIndex, "mainScene", MainScene.Build);
                SceneManager.Register(GameIndex, "gameScene", GameScene.Build);
                SceneManager.Register(BossDemoIndex, "videoScene", GameScene.Build);
                ResourcesFolder();
                SceneManager.LoadScene(OpeningIndex);
                for (int i = 0; i < 600 && SceneManager.GetActiveScene().buildIndex == OpeningIndex; i++) Engine.Step(Engine.FrameTime);
                Engine.Step(0.2f);
            });
        }

        static void ProjectSettingsOnce()
        {
            if (settingsDone) return;
            settingsDone = true;
            ProjectSettings.AddLayer(8, "Wall");
            ProjectSettings.AddLayer(9, "Enemy");
            ProjectSettings.AddLayer(10, "EnemySpider");
            ProjectSettings.AddSortingLayer("Objects");
            ProjectSettings.AddSortingLayer("Particle");
        }

        // What the Resources folders hold: the weapon preview videos and the effects some weapons load.
        static void ResourcesFolder()
        {
            foreach (EWeapon w in Enum.GetValues(typeof(EWeapon)))
                if (w != EWeapon.NONE && w != EWeapon.END)
                    Resources.Register("Video/preview_" + w, Kit.Blank<UnityEngine.Video.VideoClip>("preview_" + w));
            foreach (string fx in new[] { "HealParticleRed", "TankSmoke" })
            {
                GameObject effect = Kit.Prefab(fx, true);
                effect.AddComponent<ParticleSystem>();
                effect.AddComponent<AutoDestroy>().duration = 1f;
                Resources.Register(fx, effect);
            }
            GameObject wing = Kit.Prefab("Wing", true);
            wing.AddComponent<SpriteRenderer>();
            Resources.Register("Wing", wing);
            GameObject laser = Kit.Prefab("TankLaser", true);
            Kit.Blanks(laser.AddComponent<TankLaser>());
            Resources.Register("TankLaser", laser);
        }

        // Runs one typed command and returns what it printed (the game's log included).
        public static string Run(string commandLine) => Capture(() => Execute(commandLine));

        static string Capture(Action action)
        {
            TextWriter saved = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try { action(); }
            catch (Exception e) { writer.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
            finally { Console.SetOut(saved); }
            return writer.ToString();
        }

        static void Execute(string line)
        {
            string[] words = Split(line);
            if (words.Length == 0) return;
            string[] args = words.Skip(1).ToArray();
            switch (words[0].ToLowerInvariant())
            {
                case "call":
                    if (args.Length < 2) throw new ArgumentException("call Type[#object] Method [args]");
                    Call(args[0], args[1], args.Skip(2).ToArray());
                    break;
                case "drag":
                    Drag(args);
                    break;
                case "wait":
                    Step(float.Parse(args[0], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    Console.WriteLine(Commands);
                    break;
            }
        }

        static string[] Split(string line)
        {
            var list = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line.Trim())
            {
                if (ch == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (any) list.Add(word.ToString());
                    word.Clear();
                    any = false;
                    continue;
                }
                word.Append(ch);
                any = true;
            }
            if (any) list.Add(word.ToString());
            return list.ToArray();
        }

        // ---- call: press the button that calls Type.Method on the active component (optionally on the object named after #) ----

        static void Call(string target, string method, string[] args)
        {
            object receiver = Find(target);
            MethodInfo m = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == method && Needed(x) <= args.Length && x.GetParameters().Length >= args.Length)
                .OrderBy(x => x.IsPublic ? 0 : 1).FirstOrDefault()
                ?? throw new MissingMethodException(receiver.GetType().Name, method);
            if (receiver is Component c && !Pressable(c, method))
            {
                Console.WriteLine("no button for " + target + " " + method + " can be pressed now");
                return;
            }
            ParameterInfo[] ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = ps[i].ParameterType == typeof(PointerEventData) ? Pointer(Center)
                    : i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;

            object result = m.Invoke(receiver, values);
            if (m.ReturnType != typeof(void) && !(result is System.Collections.IEnumerator)) Console.WriteLine("=> " + result);
            Settle();
        }

        static readonly HashSet<MessageText> shown = new HashSet<MessageText>();

        // Runs the loop frame by frame, printing each text that appears: centre messages, damage, critical hits, coins.
        static void Step(float seconds)
        {
            for (int f = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime)); f > 0; f--)
            {
                Engine.Step(Engine.FrameTime);
                foreach (MessageText msg in Object.FindObjectsOfType<MessageText>())
                    if (shown.Add(msg)) Console.WriteLine((msg.name.StartsWith("CenterMessage") ? "message" : msg.name.Replace("(Clone)", "")) + ": " + TextOf(msg.gameObject));
            }
            shown.RemoveWhere(m => m == null);
        }

        static int Needed(MethodInfo m) => m.GetParameters().Count(p => !p.IsOptional && p.ParameterType != typeof(PointerEventData));

        // The buttons of the object (and its children) wired to this method: one of them must be on screen and enabled.
        // A method no button of the object calls (a tab change, a popup) is pressed from wherever the scene holds it.
        static bool Pressable(Component c, string method)
        {
            var wired = c.GetComponentsInChildren<Button>(true).Where(b =>
                ((List<Delegate>)Kit.Get(b.onClick, "listeners")).Any(d => d.Target == (object)c && d.Method.Name == method)).ToList();
            return wired.Count == 0 || wired.Any(b => b.isActiveAndEnabled && b.IsInteractable());
        }

        // A few frames for the press to show, longer while the fader changes scene.
        static void Settle()
        {
            Step(0.5f);
            for (int i = 0; i < 10 && FrontUI.Instance && (bool)Kit.Get(FrontUI.Instance, "isChanging"); i++) Step(0.5f);
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(long)) return long.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(PointerEventData)) return Pointer(Center);
            throw new ArgumentException("cannot give a " + type.Name + " from text");
        }

        // "GameObject#name" is an object of the scene (inactive ones too); "Type#key" is the active component of that type
        // whose object, or a parent of it, is named key or holds data with that key (a slot's weapon, hero, stage number...).
        static object Find(string target)
        {
            string typeName = target, key = null;
            int hash = target.IndexOf('#');
            if (hash >= 0)
            {
                typeName = target.Substring(0, hash);
                key = target.Substring(hash + 1);
            }
            if (typeName == "GameObject")
                return Kit.Named(key ?? "") ?? GameObject.Find(key ?? "") ?? throw new ArgumentException("no object named " + key);
            Type type = FindType(typeName) ?? throw new ArgumentException("no type " + typeName);
            Object[] found = Object.FindObjectsOfType(type);
            Object hit = found.FirstOrDefault(o => key == null || Matches((Component)o, key));
            if (hit == null)
                throw new ArgumentException("no active " + typeName + (key == null ? "" : " #" + key) + (found.Length > 0 ? " (keys: " + string.Join(", ", found.Select(o => Keys((Component)o).FirstOrDefault())) + ")" : ""));
            return hit;
        }

        static Type FindType(string name)
        {
            foreach (Assembly a in new[] { typeof(PlayerInfo).Assembly, typeof(Object).Assembly })
                foreach (Type t in a.GetTypes())
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
            return null;
        }

        static bool Matches(Component c, string key) => Keys(c).Any(k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase));

        // the object's name and its parents', and what the slot scripts on them show: index, weapon, hero, boss
        static IEnumerable<string> Keys(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                yield return t.name;
                foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
                    foreach (string k in DataKeys(mb)) yield return k;
            }
        }

        static IEnumerable<string> DataKeys(MonoBehaviour mb)
        {
            object index = Member(mb, "index");
            if (index is int) yield return index.ToString();
            foreach (string name in new[] { "myData", "myEnemyData", "myStageData" })
            {
                object data = Member(mb, name);
                if (data == null) continue;
                object id = Member(Member(data, "baseData") ?? data, "id") ?? Member(data, "enemyId");
                if (id != null) yield return id.ToString();
            }
        }

        static object Member(object o, string name)
        {
            if (o == null) return null;
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, all);
                if (f != null) return f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o);
            }
            return null;
        }

        // ---- drag: on the touch pad (dx dy from the screen centre), or from one object onto another or by an offset ----

        static readonly Vector2 Center = new Vector2(621f, 1104f);

        static PointerEventData Pointer(Vector2 position) => new PointerEventData(null) { pointerId = 0, position = position };

        static void Drag(string[] args)
        {
            float dx, dy;
            if (args.Length >= 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                && float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
            {
                object pad = (object)Object.FindObjectOfType<TouchPanel>() ?? Object.FindObjectOfType<TouchPad>()
                    ?? throw new ArgumentException("no touch pad in this scene");
                GameObject block = Kit.Named("TouchBlock");
                if (block && block.activeInHierarchy) Console.WriteLine("the touch pad is blocked now");
                else Drag((Component)pad, Center, Center + new Vector2(dx, dy), args.Length > 2 ? float.Parse(args[2], CultureInfo.InvariantCulture) : 0.1f);
                return;
            }
            if (args.Length < 2) throw new ArgumentException("drag dx dy | drag From To | drag From dx dy");
            var from = (Component)Find(args[0]);
            Vector2 start = from.transform.position;
            Vector2 end = args.Length >= 3
                ? start + new Vector2(float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture))
                : (Vector2)((Component)Find(args[1])).transform.position;
            Drag(from, start, end);
        }

        // pointer down, ten moves a frame apart, held still a moment (so triggers and timing settle; longer if asked), pointer up
        static void Drag(Component target, Vector2 start, Vector2 end, float hold = 0.1f)
        {
            var down = target.GetComponents<MonoBehaviour>().OfType<IPointerDownHandler>().FirstOrDefault()
                ?? throw new ArgumentException(target.name + " takes no pointer");
            PointerEventData data = Pointer(start);
            down.OnPointerDown(data);
            Step(Engine.FrameTime);
            const int moves = 10;
            for (int i = 1; i <= moves; i++)
            {
                Vector2 p = Vector2.Lerp(start, end, i / (float)moves);
                data.position = p;
                foreach (IDragHandler h in target.GetComponents<MonoBehaviour>().OfType<IDragHandler>()) h.OnDrag(data);
                Step(Engine.FrameTime);
            }
            Step(hold);
            foreach (IPointerUpHandler h in target.GetComponents<MonoBehaviour>().OfType<IPointerUpHandler>()) h.OnPointerUp(data);
            Settle();
        }

        // ---- show: the scene, the money, the texts on screen and, in a game, the ball and the enemies ----

        static void Show()
        {
            Scene scene = SceneManager.GetActiveScene();
            Console.WriteLine("scene: " + scene.name);
            MyData data = PlayerInfo.Instance.myData;
            Console.WriteLine("coins: " + (int)data.coin + "  rubies: " + (int)data.ruby);
            var groups = new List<KeyValuePair<string, List<string>>>();
            foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
            {
                string text = g is Text t ? t.text : g is TMP_Text tmp ? tmp.text : null;
                if (string.IsNullOrEmpty(text)) continue;
                string label = Label(g.transform);
                int i = groups.FindIndex(p => p.Key == label);
                if (i < 0) groups.Add(new KeyValuePair<string, List<string>>(label, new List<string>()));
                groups[i < 0 ? groups.Count - 1 : i].Value.Add(text.Replace("\n", " "));
            }
            foreach (var group in groups) Console.WriteLine("  " + group.Key + ": " + string.Join(" | ", group.Value));
            if (TutorialManager.Instance && TutorialManager.Instance.isActiveAndEnabled)
            {
                var steps = (GameObject[])Kit.Get(TutorialManager.Instance, "tutorialObjs");
                int num = TutorialManager.Instance.num;
                if (num < steps.Length && steps[num].activeInHierarchy) Console.WriteLine("tutorial step " + num + ": " + steps[num].name);
            }
            if (GameLogic.Instance)
            {
                Console.WriteLine("turn: " + (GameLogic.Instance.isGameClear ? "stage clear" : GameManager.Instance.isGameOver ? "game over" : GameLogic.Instance.isPlayerTurn ? "player" : "enemies"));
                foreach (BallBase ball in Object.FindObjectsOfType<BallBase>())
                    Console.WriteLine("ball " + ball.myType + ": HP " + ball.myHp + "/" + ball.myHpMax
                        + "  mana " + (int)GameLogic.Instance.manaCostnow + "/" + (int)GameLogic.Instance.manaCostMax);
                foreach (EnemyBase enemy in Object.FindObjectsOfType<EnemyBase>())
                    Console.WriteLine("enemy " + enemy.myType + " at " + enemy.transform.position + ": HP " + enemy.myHp + "/" + enemy.myHpMax);
            }
        }

        // texts of one slot (a weapon, a hero, a stage...) are shown together under its key, the others under their own name
        static string Label(Transform t)
        {
            string label = t.name;
            for (Transform p = t; p != null; p = p.parent)
                foreach (MonoBehaviour mb in p.GetComponents<MonoBehaviour>())
                {
                    string key = DataKeys(mb).FirstOrDefault();
                    if (key != null) label = mb.GetType().Name + "#" + key;
                }
            return label;
        }

        static string TextOf(GameObject go)
        {
            Text t = go.GetComponentInChildren<Text>();
            return t ? t.text : "";
        }
    }
}
