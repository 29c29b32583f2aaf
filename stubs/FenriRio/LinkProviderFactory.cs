// Deep-linking stand-in (replaces FenriRio Universal Deep Linking): makes the platform's link provider (macOS only) and passes its links to the DeepLinkManager on the frame loop.
using System;
using System.Runtime.InteropServices;
using FenriRio.UniversalDeepLinking.Providers;
using UnityEngine;

namespace FenriRio.UniversalDeepLinking
{
    public static class LinkProviderFactory
    {
        public static string DeferredExePath { get; set; }

        public static ILinkProvider Create(DeepLinkManager manager)
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return null;
            }
            try
            {
                NativeLibrary.SetDllImportResolver(typeof(MacLinkProvider).Assembly, (name, assembly, path) => name == "__Internal" ? NativeLibrary.GetMainProgramHandle() : IntPtr.Zero);
                var provider = new MacLinkProvider(false);
                provider.LinkReceived += link => EngineLoop.Post(() => manager.ManuallyTriggerDeepLink(link));
                return provider;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is InvalidOperationException)
            {
                Debug.LogWarning("No native deep-link library: " + e.Message);
                return null;
            }
        }
    }
}
