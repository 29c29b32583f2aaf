// The start: plays the Unity player's part for the game scripts, and no more. It sets the engine's folders, makes the
// project context (its installers with their settings, prefabs as blank placeholders), registers each scene's
// installers, loads LoginScreen, hands a deep link to the deep-link manager and runs frames. Standard input plays the
// mouse and keyboard, one command a line: click NAME, press NAME and release [NAME] (the mouse button held on an object, a
// drag, and the object it is released over), type NAME TEXT (an input field's text, a dropdown's option), key KEYCODE
// down|up, mouse X Y (screen position), console COMMAND ARGS (a command of the scene's debug console), frames N, show, quit.
// NAME is an active object's name, in double quotes if it holds spaces, with #N for the n-th of that name in show's order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using DebugSpecific;
using Demo.Installer;
using FenriRio.UniversalDeepLinking;
using Guest.Installer;
using Installers;
using Installers.ScriptableObjectInstallers;
using Installers.ScriptableObjects;
using Isometric.Cameras;
using TMPro;
using UI.Slides.Structs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Constellation
{
    public static class Program
    {
        /// <summary>
        /// Used only when no server argument is given and CONSTELLATION_SERVER is unset or empty.
        /// </summary>
        public const string DEFAULT_SERVER = "http://127.0.0.1:5080/";

        public static int Main(string[] args)
        {
            Start();
            Run(Console.In, Console.Out);
            return 0;
        }

        /// <summary>What the player does before the first frame: folders, contexts, scenes, the first scene, and the
        /// deep link (the deep-link manager takes one from the command line itself; others are handed to it).</summary>
        public static void Start(string deepLink = null, string server = null)
        {
            // Order of precedence: the argument, then a non-empty CONSTELLATION_SERVER, then
            // DEFAULT_SERVER.
            server ??= System.Environment.GetEnvironmentVariable("CONSTELLATION_SERVER") is string s && s.Length > 0 ? s : DEFAULT_SERVER;
            // Both folders are resolved from the executable's folder, not from the working
            // directory.
            EngineLoop.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            EngineLoop.AssetBundlesRoot = Path.Combine(AppContext.BaseDirectory, "AssetBundles");

            // The project context gets its installers before any scene is registered or loaded.
            var project = ProjectContext.Instance;
            project.gameObject.AddComponent<ProjectInstaller>();
            project.gameObject.AddComponent<DemoDataInstaller>();
            project.gameObject.AddComponent<GuestDataInstaller>();
            project.ScriptableObjectInstallers.Add(Asset<ProjectSettingsInstaller>());
            project.ScriptableObjectInstallers.Add(WebSettings(server));

            var main = Asset<MainSettingsInstaller>();
            var gameScene = Asset<GameSceneSettingsInstaller>();
            var subWorldAssets = Asset<SubWorldAssetInstaller>();
            // main, gameScene and subWorldAssets are single instances shared by every scene that
            // lists them.
            Scene("LoginScreen", new[] { typeof(LoginScreenInstaller) }, main, Asset<LoginPopupSettingsInstaller>());
            Scene("MainMenu", new[] { typeof(MainInstaller), typeof(MainMenuInstaller), typeof(ChallengeInstaller), typeof(TutorialInstaller) },
                main, MainMenuTutorials(), MainMenuDemoTutorials(), Asset<CharacterSettingsInstaller>());
            Scene("WorldEditor", new[] { typeof(MainInstaller), typeof(ChallengeInstaller), typeof(TutorialInstaller), typeof(WorldEditingInstaller) },
                main, gameScene, subWorldAssets, Asset<WorldEditSettingsInstaller>(), WorldEditTutorials(), WorldEditDemoTutorials(),
                Asset<CharacterSettingsInstaller>());
            Scene("PlayMode", new[] { typeof(MainInstaller), typeof(ChallengeInstaller), typeof(PlayModeInstaller) },
                main, gameScene, subWorldAssets, Asset<PlayModeSettingsInstaller>(), Asset<CharacterSettingsInstaller>());

            // One frame runs before the deep link is handed over, so LoginScreen has already
            // started when the link arrives.
            new ZenjectSceneLoader().LoadScene("LoginScreen");
            EngineLoop.RunFrame();
            var deepLinks = DeepLinkManager.Instance;
            if (deepLink != null) deepLinks.ManuallyTriggerDeepLink(deepLink);
        }

        /// <summary>Runs frames in real time, taking one command a line from the input until quit or its end.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            // Input is read on its own thread, so the frame loop never blocks on a line. The end
            // of input becomes a quit command. The thread is a background thread, so it does not
            // keep the process alive.
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            // For example, a DeltaTime of 1/60 s gives a wait of about 16.7 ms.
            var frameTime = TimeSpan.FromSeconds(EngineLoop.DeltaTime);
            var waitFrames = 0;
            while (!EngineLoop.QuitRequested)
            {
                EngineLoop.RunFrame();
                // Each pass runs one frame, then either sleeps one frame time or waits up to one
                // frame time for a command. Either way, frames keep coming while there is no
                // input.
                if (waitFrames > 0)
                {
                    waitFrames--;
                    Thread.Sleep(frameTime);
                }
                else if (commands.TryTake(out var line, frameTime))
                {
                    waitFrames = Execute(line, output);
                }
            }
        }

        /// <summary>Carries out one input command; answers the number of frames to let pass before the next.</summary>
        public static int Execute(string line, TextWriter output)
        {
            // The line splits into at most three words: the command, the first argument, and the
            // rest kept whole. For example, "console Spawn 3 4" gives "console", "Spawn" and "3
            // 4". A blank line gives no words.
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    return 0;
                // "frames" with a missing or non-numeric count falls through to default.
                case "frames" when words.Length > 1 && int.TryParse(words[1], out var frames):
                    return frames;
                case "show":
                    foreach (var root in Roots()) Show(root.transform, 0, output);
                    return 0;
                case "quit":
                    Application.Quit();
                    return 0;
                // As the input module does, the selection is cleared first, then down, up and
                // click go to the target at the current mouse position. If the name is not found,
                // the line goes to default.
                case "click" when Find(line, out _) is GameObject target:
                    var pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
                    Deselect(target, pointer);
                    ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
                    ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerUpHandler);
                    ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
                    return 1;
                case "press" when Find(line, out _) is GameObject pressed:
                    Input.SetMouseButton(0, true);
                    EventSystem.current.pointerOver = pressed;
                    // rawPointerPress is the named object, which gets up, drag and click later.
                    // pointerPress is whichever ancestor handled the down event.
                    held = new PointerEventData(EventSystem.current) { position = Input.mousePosition, pressPosition = Input.mousePosition, rawPointerPress = pressed };
                    Deselect(pressed, held);
                    held.pointerPress = ExecuteEvents.ExecuteHierarchy(pressed, held, ExecuteEvents.pointerDownHandler);
                    return 1;
                // Without a prior press, release only lifts the button. A missing or unknown name
                // leaves pointerEnter null, but up and click or endDrag are still sent.
                case "release":
                    Input.SetMouseButton(0, false);
                    if (held == null) return 1;
                    held.pointerEnter = EventSystem.current.pointerOver = Find(line, out _);
                    ExecuteEvents.ExecuteHierarchy(held.rawPointerPress, held, ExecuteEvents.pointerUpHandler);
                    // A press that was dragged ends the drag and gets no click.
                    if (held.dragging) ExecuteEvents.ExecuteHierarchy(held.rawPointerPress, held, ExecuteEvents.endDragHandler);
                    else ExecuteEvents.ExecuteHierarchy(held.rawPointerPress, held, ExecuteEvents.pointerClickHandler);
                    held = null;
                    return 1;
                // KeyCode names are matched case-sensitively. Any word other than "down" counts as
                // up.
                case "key" when words.Length > 2 && Enum.TryParse<KeyCode>(words[1], out var key):
                    Input.SetKey(key, words[2] == "down");
                    return 1;
                // Parsed with the invariant culture, so "12.5" reads the same in any locale. While
                // a press is held, the first move begins the drag. For example, a press at 100 100
                // followed by "mouse 130 90" gives a delta of 30 -10.
                case "mouse" when words.Length > 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                                  && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y):
                    Input.SetMousePosition(new Vector3(x, y));
                    EventSystem.current.pointerOver = null;
                    if (held != null)
                    {
                        held.delta = new Vector2(x, y) - held.position;
                        held.position = new Vector2(x, y);
                        if (!held.dragging) ExecuteEvents.ExecuteHierarchy(held.rawPointerPress, held, ExecuteEvents.beginDragHandler);
                        held.dragging = true;
                    }
                    return 0;
                // A number is always taken as an index, even if an option's text is "2". Otherwise
                // the text must match an option exactly. If neither matches, the next "type" case
                // is tried.
                case "type" when Find(line, out var typed)?.GetComponentInParent<TMP_Dropdown>() is TMP_Dropdown dropdown
                                 && (int.TryParse(typed, out var index) || (index = dropdown.options.FindIndex(o => o.text == typed)) >= 0):
                    dropdown.value = index;
                    return 1;
                case "type" when Find(line, out var typed)?.GetComponentInParent<TMP_InputField>() is TMP_InputField field:
                    // The field is selected and then deactivated, so it ends editing just as when
                    // a user leaves it.
                    field.Select();
                    field.text = typed;
                    field.DeactivateInputField();
                    return 1;
                // Only LoginScreen and WorldEditor create a ConsoleCommandReceiver, so in other
                // scenes this command prints "? line". Arguments split at spaces, so no argument
                // can hold one.
                case "console" when words.Length > 1 && Object.FindObjectOfType<ConsoleCommandReceiver>() is ConsoleCommandReceiver console:
                    var args = words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    // The first command object with a method of that name, public or not, taking
                    // exactly that many arguments wins. Overloads with other parameter counts are
                    // skipped.
                    var command = console.ConsoleCommands.Select(c => (c, m: c.GetType().GetMethod(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)))
                        .FirstOrDefault(x => x.m?.GetParameters().Length == args.Length);
                    if (command.m == null) goto default;
                    object[] values;
                    try
                    {
                        // Each argument is converted to its parameter's type with the invariant
                        // culture. A value that does not convert prints "? line" and runs nothing.
                        values = command.m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                    }
                    catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                    {
                        output.WriteLine("? " + line);
                        return 0;
                    }
                    command.m.Invoke(command.c, values);
                    return 1;
                default:
                    output.WriteLine("? " + line);
                    return 0;
            }
        }

        /// <summary>
        /// Show and Find walk these same roots in the same order; this is what lets #N count in
        /// show's listing.
        /// </summary>
        private static GameObject[] Roots() => Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject).Distinct().ToArray();

        /// <summary>The active object that the line names after its command: its name, in double quotes if it holds spaces, with
        /// #N for the n-th active object of that name in show's order; rest is the text after it.</summary>
        private static GameObject Find(string line, out string rest)
        {
            // For example, `click "Play Button"#2 now` gives name "Play Button", n 2 and rest
            // "now". Without #N, n is 1; #0 skips nothing and so acts as #1.
            var named = Named.Match(line.Trim());
            rest = named.Groups["rest"].Value;
            var n = named.Groups["n"].Success ? int.Parse(named.Groups["n"].Value) : 1;
            var found = !named.Success ? null : Roots().SelectMany(root => root.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
                .Where(go => go.name == named.Groups["name"].Value && go.activeInHierarchy).Skip(n - 1).FirstOrDefault();
            // An object under any canvas group that does not block raycasts counts as not found.
            return found != null && Reachable(found.transform) ? found : null;
        }

        /// <summary>A canvas group that lets raycasts through keeps the pointer from the objects under it.</summary>
        private static bool Reachable(Transform transform) =>
            transform == null || transform.GetComponents<CanvasGroup>().All(g => g.blocksRaycasts) && Reachable(transform.parent);

        /// <summary>
        /// The first word is the command and is skipped. A quoted name may hold spaces but no
        /// quotes. An unquoted name ends at a space or a #.
        /// </summary>
        private static readonly Regex Named = new Regex("^\\S+\\s+(?:\"(?<name>[^\"]*)\"|(?<name>[^\\s#]+))(?:#(?<n>\\d+))?(?:\\s+(?<rest>.*))?$");

        /// <summary>A press elsewhere than on the selected object deselects it, as the event system's input module does.</summary>
        private static void Deselect(GameObject target, PointerEventData pointer)
        {
            // The selection is kept only when the target, or the ancestor that handles selection,
            // is already the selected object.
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != EventSystem.current.currentSelectedGameObject)
            {
                EventSystem.current.SetSelectedGameObject(null, pointer);
            }
        }

        /// <summary>The pointer held down by press, until release.</summary>
        private static PointerEventData held;

        private static void Show(Transform transform, int depth, TextWriter output)
        {
            // Inactive objects and everything under them are left out.
            if (!transform.gameObject.activeInHierarchy) return;
            // Text is taken from an input field first, then from TMP text, then from legacy UI
            // text.
            var text = transform.GetComponents<TMP_InputField>().FirstOrDefault()?.text ?? transform.GetComponent<TMP_Text>()?.text ?? transform.GetComponent<Text>()?.text;
            // a dropdown shows its choice, and lists its options when opened
            if (transform.GetComponents<TMP_Dropdown>().FirstOrDefault() is TMP_Dropdown dropdown && dropdown.options.Count > 0)
            {
                // For example, options A, B and C with value 1 show as "B [A | B | C]".
                text = dropdown.options[dropdown.value].text + " [" + string.Join(" | ", dropdown.options.Select(o => o.text)) + "]";
            }
            // an object of the world that the mouse can reach shows where it is on the screen
            var at = transform.GetComponents<Collider2D>().Length + transform.GetComponents<IsoTools.IsoObject>().Length > 0 && Camera.main.WorldToScreenPoint(transform.position) is var p
                ? FormattableString.Invariant($" @ {p.x:0} {p.y:0}") : "";
            // Two spaces per level. Newlines are flattened so each object stays on one line.
            output.WriteLine(new string(' ', depth * 2) + transform.name + at + (string.IsNullOrEmpty(text) ? "" : ": " + text.Replace("\n", " ")));
            foreach (Transform child in transform) Show(child, depth + 1, output);
        }

        private static void Scene(string name, Type[] installers, params ScriptableObjectInstaller[] settings)
        {
            // Installers go on first, then the scene's own objects, then the settings installers.
            ZenjectSceneLoader.RegisterScene(name, context =>
            {
                foreach (var installer in installers) context.gameObject.AddComponent(installer);
                if (SceneObjects.TryGetValue(name, out var make)) make();
                context.ScriptableObjectInstallers.AddRange(settings);
            });
        }

        /// <summary>The objects that a scene holds and binds itself (ZenjectBinding), made when it loads.</summary>
        private static readonly Dictionary<string, Action> SceneObjects = new Dictionary<string, Action>
        {
            ["WorldEditor"] = () => { SceneCamera<WECamera>(); SceneCanvas("WorldEditor"); new GameObject("DevConsole").AddComponent<ConsoleCommandReceiver>(); },
            ["LoginScreen"] = SceneConsole,
        };

        /// <summary>The debug console: its command receiver, and the login screen's commands bound as console commands.</summary>
        private static void SceneConsole()
        {
            // ZenjectBinding binds DebugConsoleCommands under all of its interfaces.
            var console = new GameObject("DevConsole");
            console.AddComponent<ConsoleCommandReceiver>();
            console.AddComponent<ZenjectBinding>().Components = new Component[] { console.AddComponent<DebugConsoleCommands>() };
            console.GetComponent<ZenjectBinding>().BindType = ZenjectBinding.BindTypes.AllInterfaces;
        }

        private static void SceneCamera<T>() where T : Component
        {
            var camera = Object.Instantiate(GameObject.Placeholder("Main Camera"));
            // The name is set again because Instantiate names the copy with "(Clone)". The
            // MainCamera tag is what lets Camera.main find it.
            camera.name = "Main Camera";
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<ZenjectBinding>().Components = new Component[] { camera.AddComponent<T>() };
            // AllInterfacesAndSelf binds T under its own type as well as under its interfaces.
            camera.GetComponent<ZenjectBinding>().BindType = ZenjectBinding.BindTypes.AllInterfacesAndSelf;
        }

        /// <summary>
        /// The copy is renamed, for example to "WorldEditorCanvas", because Instantiate would add
        /// "(Clone)".
        /// </summary>
        private static void SceneCanvas(string scene) => Object.Instantiate(Resources.Load<GameObject>("Scenes/" + scene)).name = scene + "Canvas";

        /// <summary>
        /// Each asset is named after its type, for example "WebSettingsInstaller".
        /// </summary>
        private static T Asset<T>() where T : ScriptableObject => ScriptableObject.Placeholder<T>(typeof(T).Name);

        /// <summary>The main menu's tutorial slides (the assets' slide lists): My classroom's and My challenges'; the demo's menu and challenges.</summary>
        private static MainMenuTutorialSettingsInstaller MainMenuTutorials()
        {
            var tutorials = Asset<MainMenuTutorialSettingsInstaller>();
            tutorials.TutorialSettings.MyClassroomTutorialSlideData.Add(Slide("tutorial_mm_classroom"));
            tutorials.TutorialSettings.MyChallengesTutorialSlidesData.Add(Slide("tutorial_mm_challenges"));
            return tutorials;
        }

        private static MainMenuDemoSettingsInstaller MainMenuDemoTutorials()
        {
            var tutorials = Asset<MainMenuDemoSettingsInstaller>();
            tutorials.tutorialTutorialDemoSettings.DefaultMenuSlides.Add(Slide("tutorial_demo_menu"));
            tutorials.tutorialTutorialDemoSettings.MyChallengeDemoSlides.Add(Slide("tutorial_demo_challenges"));
            return tutorials;
        }

        /// <summary>The editor's tutorial slides (the assets' slide lists): the basic slide, the subworld and write-as-you-build slides and the conclusion; the demo's slide.</summary>
        private static WorldEditTutorialSettingsInstaller WorldEditTutorials()
        {
            var tutorials = Asset<WorldEditTutorialSettingsInstaller>();
            tutorials.TutorialSettings.BasicWorldEditTutorialSlidesData.Add(Slide("tutorial_we_basic"));
            tutorials.TutorialSettings.SubworldsTutorialSlidesData.Add(Slide("tutorial_we_subworlds"));
            tutorials.TutorialSettings.LimitedSubworldsTutorialSlidesData.Add(Slide("tutorial_we_subworlds_limited"));
            tutorials.TutorialSettings.WriteAsYouBuildTutorialSlidesData.Add(Slide("tutorial_we_write_as_you_build"));
            tutorials.TutorialSettings.WriteAsYouBuildPlusSubworldsTutorialSlidesData.Add(Slide("tutorial_we_write_as_you_build_subworlds"));
            tutorials.TutorialSettings.WorldEditConclusionTutorialSlidesData.Add(Slide("tutorial_we_conclusion"));
            return tutorials;
        }

        /// <summary>
        /// Only the localization key is set on the slide.
        /// </summary>
        private static LocalizedTextImageSlide Slide(string term) => new LocalizedTextImageSlide { TextLocalizationKey = term };

        private static WEDemoTutorialSettingsInstaller WorldEditDemoTutorials()
        {
            var tutorials = Asset<WEDemoTutorialSettingsInstaller>();
            tutorials.DemoTutorialSettings.StartWeSlides.Add(Slide("tutorial_we_demo"));
            return tutorials;
        }

        private static WebSettingsInstaller WebSettings(string server)
        {
            var settings = Asset<WebSettingsInstaller>();
            var web = settings.WebSettingsInstance;
            web.LocalWebAddress = web.DevelopWebAddress = web.StageWebAddress = web.ProdWebAddress = server.TrimEnd('/');
            return settings;
        }
    }
}
