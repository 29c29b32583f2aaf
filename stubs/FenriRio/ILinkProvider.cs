// Deep-linking stand-in (replaces FenriRio Universal Deep Linking): a platform's source of links, and the native callback's shape.
using System;

namespace FenriRio.UniversalDeepLinking.Providers
{
    public delegate void UniversalLinkCallback(string link);

    public interface ILinkProvider
    {
        event Action<string> LinkReceived;

        bool Initialize();

        void PollInfoAfterPause();
    }
}
