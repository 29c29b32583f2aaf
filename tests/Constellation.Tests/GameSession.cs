using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Constellation.Tests
{
    /// <summary>
    /// The game started the way the program Constellation starts it, against the server stand-in run in this process
    /// on a free loopback port, with its own data folder; input goes through the program's own commands.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        /// <summary>
        /// Port 0 lets the server take a free port, so each session gets its own.
        /// </summary>
        public readonly WebApplication Server = global::Server.Program.Start(0);
        public readonly StringWriter Output = new StringWriter();
        private readonly string dataFolder = Directory.CreateTempSubdirectory("constellation").FullName;

        /// <param name="remoteSettings">the remote settings (JSON) that the game finds at its start</param>
        public GameSession(string deepLink = null, string remoteSettings = null)
        {
            // The data folder and remote settings must be in place before Program.Start, because
            // the game reads them at its start.
            EngineLoop.DataRoot = dataFolder;
            if (remoteSettings != null) File.WriteAllText(Path.Combine(dataFolder, "RemoteSettings.json"), remoteSettings);
            Program.Start(deepLink, Server.Urls.First() + "/");
        }

        public global::Server.Store Store => global::Server.Program.Store(Server);

        /// <summary>
        /// A scene's container is tried first, and the project container is used when no
        /// SceneContext exists.
        /// </summary>
        public T Resolve<T>() => (UnityEngine.Object.FindObjectOfType<SceneContext>()?.Container ?? ProjectContext.Instance.Container).Resolve<T>();

        public void Frames(int count)
        {
            for (var i = 0; i < count; i++) EngineLoop.RunFrame();
        }

        /// <summary>Runs frames until the condition holds, the web answers arriving meanwhile; fails after 60 s.</summary>
        public void Until(Func<bool> condition, string what)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                // The check runs before each frame, and a timeout reports the current show output.
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(60), "timed out waiting for " + what + "\n" + Show());
                EngineLoop.RunFrame();
                // Sleeping between frames gives the in-process server time to answer.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Execute returns how many frames the command needs, and those frames are run here.
        /// </summary>
        public void Do(string command) => Frames(Program.Execute(command, Output));

        /// <summary>How the program's input names the object: its name, quoted if it holds spaces, and #N if it is the n-th
        /// active object of that name in show's order.</summary>
        public static string Named(GameObject go)
        {
            // The position counts same-named transforms across all roots in order. A missing
            // object gives 0, so neither 0 nor the first match gets a suffix; the third "Button"
            // is named Button#3.
            var n = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct()
                .SelectMany(root => root.GetComponentsInChildren<Transform>()).Where(t => t.name == go.name).ToList().IndexOf(go.transform) + 1;
            return (go.name.Contains(' ') ? "\"" + go.name + "\"" : go.name) + (n > 1 ? "#" + n : "");
        }

        /// <summary>Moves the mouse onto the screen point where the camera shows that point of the world.</summary>
        public void Mouse(Vector3 world)
        {
            var screen = Camera.main.WorldToScreenPoint(world);
            // The invariant culture keeps a decimal point rather than a comma in the coordinates.
            Do(FormattableString.Invariant($"mouse {screen.x} {screen.y}"));
        }

        public bool Shows(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

        public string Show()
        {
            var text = new StringWriter();
            Program.Execute("show", text);
            return text.ToString();
        }

        public string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        /// <summary>Types the user's name and password on the login screen and confirms.</summary>
        public void LogIn(string username, string password)
        {
            Until(() => Shows("usernameInput"), "the login fields");
            // Frames run after the fields appear and before typing into them.
            Frames(60);
            Do("type usernameInput " + username);
            Do("type passwordInput " + password);
            Do("click confirmButton");
        }

        public void Dispose()
        {
            // Static state is cleared so that the next test's game in this process starts fresh;
            // the DeepLinkManager instance is nulled so a new one is created.
            EngineLoop.Reset();
            ProjectContext.Reset();
            // a link the game keeps for its next scene (one process, one game) must not reach the next test's game
            typeof(App.DeepLinkHandler).GetField("deeplink", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(FenriRio.UniversalDeepLinking.DeepLinkManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The server is stopped and waited for before the data folder is deleted.
            Server.DisposeAsync().AsTask().Wait();
            Directory.Delete(dataFolder, true);
        }
    }
}
