/*
 * Compiles a small C library with the host's cc and makes MacLinkProvider's imports of __Internal
 * resolve to it. Its Open export then delivers links as the native side would. The test checks
 * that a link arriving before anyone subscribes is kept and handed to the first subscriber. It
 * also checks that the callback registered with native code still works after a garbage
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using FenriRio.UniversalDeepLinking.Providers;
using Xunit;

namespace Constellation.Tests.DeepLinks
{
    // The macOS provider's native library exists only on macOS; here a small library built for this host plays it
    // (it keeps the callback that the provider registers and calls it when a link comes).
    public class MacLinkProviderTests
    {
        private delegate void Open(string link);

        private const string Native = "typedef void (*callback)(const char *);\nstatic callback registered;\n"
            + "void DeepLink_RegisterCallback(callback c) { registered = c; }\nvoid Open(const char *link) { registered(link); }\n";

        [Fact]
        public void NativeLinksReachTheProviderKeptUntilSubscribedAndAfterACollection()
        {
            var dir = Directory.CreateTempSubdirectory("maclink").FullName;
            File.WriteAllText(Path.Combine(dir, "deeplink.c"), Native);
            // Needs a cc compiler on the host and waits for it to finish before loading the
            // output.
            using (var cc = Process.Start("cc", $"-shared -fPIC -o {dir}/libdeeplink.so {dir}/deeplink.c")) cc.WaitForExit();
            var library = NativeLibrary.Load(Path.Combine(dir, "libdeeplink.so"));
            // Any other library name returns IntPtr.Zero, which falls back to the runtime's
            // default resolution.
            NativeLibrary.SetDllImportResolver(typeof(MacLinkProvider).Assembly, (name, assembly, path) => name == "__Internal" ? library : IntPtr.Zero);
            var open = Marshal.GetDelegateForFunctionPointer<Open>(NativeLibrary.GetExport(library, "Open"));

            var provider = new MacLinkProvider(false);
            open("constellation://login?code=first");
            // A collection with finalizers here would break the later native call if the delegate
            // handed to native code were not kept alive.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            var links = new List<string>();
            provider.LinkReceived += links.Add;
            open("constellation://login?code=second");

            // Order matters: the link kept from before the subscription comes first.
            Assert.Equal(new[] { "constellation://login?code=first", "constellation://login?code=second" }, links);
            Directory.Delete(dir, true);
        }
    }
}
