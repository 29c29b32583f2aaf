using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ConstellationLauncher
{
    public class Program
    {
        /// <summary>
        /// The newest version of Constellation detects if another instance is already open.
        /// Before it opens the main window, it saves the deep link uri parameter (if existant) into a temp file called "constellation_deeplink.txt".
        /// The instance that tried to open will exit after that,
        /// while the open instance (in Main/InitializeApplication) periodically checks if the deep link file exists.
        /// When the deep link is successfully opened, the file is deleted.
        /// </summary>
        public const string CONSTELLATION_DEEP_LINK_TEMP_FILENAME = "constellation_deeplink.txt";

        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                LaunchApplication();
                return;
            }

            // Only the first argument is forwarded; any further arguments are ignored.
            string uri = args[0];
            Console.WriteLine($"Retrieved uri: {uri}");
            // The process name is matched without the ".exe" extension. Any running process with
            // this name counts as an open instance.
            var constellationProcesses = Process.GetProcessesByName("Constellation");

            if (constellationProcesses.Length == 0)
            {
                Console.WriteLine("Constellation de l'Ours is not open, starting now");
                LaunchApplication(uri);
            }
            else
            {
                Console.WriteLine("Constellation de l'Ours is already open, writing the URI to the deep link file");
                // WriteAllText replaces the file, so if an earlier URI has not been picked up yet,
                // only the newest one is kept.
                WriteToFile(uri);
            }
        }

        private static void LaunchApplication(string arguments = null)
        {
            try
            {
                var executablePath = Path.Combine(GetExecutablePath(), "Constellation.exe");
                var processStartInfo = arguments == null ? new ProcessStartInfo(executablePath) : new ProcessStartInfo(executablePath, QuoteArgument(arguments));
                new Process { StartInfo = processStartInfo }.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Wraps a value so that it reaches the started process as exactly one command-line argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // A quote needs the preceding backslashes doubled plus one more to escape it.
                    // For example, a\"b becomes "a\\\"b".
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes not followed by a quote are taken literally, so they are copied
                    // unchanged.
                    builder.Append('\\', backslashes);
                }
                builder.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped. For
            // example, C:\dir\ becomes "C:\dir\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        private static void WriteToFile(string uri)
        {
            // Use Path.Combine to ensure a valid filepath, GetTempPath is the same path used in C# for getting the path for the temp folder
            File.WriteAllText(Path.Combine(Path.GetTempPath(), CONSTELLATION_DEEP_LINK_TEMP_FILENAME), uri);
        }

        /// <summary>
        /// Retrieving the execuable path is straightforward in .NET Framework, however for more modern .NET versions / .NET Core we need to try a bit harder
        /// </summary>
        private static string GetExecutablePath()
        {
            var mainModule = Process.GetCurrentProcess().MainModule;
            // Without a main module, the working directory is used, and it may not be the folder
            // that holds Constellation.exe.
            if (mainModule == null) return Directory.GetCurrentDirectory();
            return Path.GetDirectoryName(mainModule.FileName);
        }
    }
}
