/*
 * Tests the launcher by copying its built program into a new temp folder and running it as a child
 * process. A shell script named Constellation.exe sits beside it and records how it was started:
 * the first line of started.txt is its argument count, and each argument follows on its own line.
 * StartedWith polls for that file after each run. The third test also starts a sleeping script
 * named Constellation. With that script running, it expects the link in constellation_deeplink.txt
 * and no start of the probe.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Constellation.Tests.Launcher
{
    // The launcher's jobs, run as a user runs it: its program started from a folder where a probe
    // stands in for the game under the name the launcher starts ("Constellation.exe").
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so the probe's started.txt and the deep-link
        /// file of one test cannot be seen by another; Dispose deletes it recursively.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("launcher").FullName;

        public LauncherTests()
        {
            foreach (var file in new[] { "Constellation.Launcher", "Constellation.Launcher.dll", "Constellation.Launcher.runtimeconfig.json", "Constellation.Launcher.deps.json" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(_dir, file));
            // printf repeats its format for every argument, so $# and each of "$@" land on
            // separate lines; with no arguments the file holds just "0".
            WriteScript("Constellation.exe", "printf '%s\\n' \"$#\" \"$@\" > \"$(dirname \"$0\")/started.txt\"");
        }

        public void Dispose() => Directory.Delete(_dir, true);

        private void WriteScript(string name, string body)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            // 0x1ED is octal 755, giving the owner read, write and execute and everyone else read
            // and execute, so the script can be run as a program.
            File.SetUnixFileMode(path, (UnixFileMode)0x1ED);
        }

        private void RunLauncher(params string[] args)
        {
            var info = new ProcessStartInfo(Path.Combine(_dir, "Constellation.Launcher")) { RedirectStandardOutput = true };
            foreach (var arg in args) info.ArgumentList.Add(arg);
            // The deep-link test reads constellation_deeplink.txt from _dir, so the launcher's
            // temp path is pointed there through TMPDIR.
            info.Environment["TMPDIR"] = _dir + "/";
            using var process = Process.Start(info);
            // Output is drained before WaitForExit so a full stdout pipe cannot block the child
            // while the test waits on it.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        private string[] StartedWith()
        {
            var started = Path.Combine(_dir, "started.txt");
            // The probe runs after the launcher may already have exited, so this waits up to 100 ×
            // 50 ms = 5 s; if the file never appears, ReadAllText throws and the test fails.
            for (int i = 0; i < 100 && !File.Exists(started); i++) Thread.Sleep(50);
            // The file can exist before printf has finished writing, so a further 50 ms passes
            // before it is read.
            Thread.Sleep(50);
            return File.ReadAllText(started).TrimEnd('\n').Split('\n');
        }

        [Fact]
        public void WithoutArgumentStartsTheGameBesideIt()
        {
            RunLauncher();
            Assert.Equal(new[] { "0" }, StartedWith());
        }

        [Fact]
        public void LinkWithGameClosedStartsTheGameWithTheLinkAsOneArgument()
        {
            // Spaces, double quotes and backslashes in one link check that the launcher passes it
            // on as a single, unchanged argument: the probe must report a count of "1" followed by
            // the exact string.
            const string uri = "constellation://open?code=a b&state=\"x\\\"y\\\\\"\\";
            RunLauncher(uri);
            Assert.Equal(new[] { "1", uri }, StartedWith());
        }

        [Fact]
        public void LinkWithGameRunningIsWrittenToTheDeepLinkFile()
        {
            // This script is started but not the probe, and it sleeps for 20 s; it is killed in
            // finally even when an assertion fails.
            WriteScript("Constellation", "sleep 20");
            using var game = Process.Start(Path.Combine(_dir, "Constellation"));
            try
            {
                RunLauncher("constellation://open?code=1");
                Assert.Equal("constellation://open?code=1", File.ReadAllText(Path.Combine(_dir, "constellation_deeplink.txt")));
                // The deep-link path must not also start the game, so started.txt must not exist.
                Assert.False(File.Exists(Path.Combine(_dir, "started.txt")));
            }
            finally
            {
                game.Kill();
            }
        }
    }
}
