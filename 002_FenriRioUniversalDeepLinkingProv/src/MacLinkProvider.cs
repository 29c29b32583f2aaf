/*
 * Receives deep links from a native macOS library through a static callback and forwards them to
 * subscribers of LinkReceived. The constructor stores itself as the static instance the callback
 * uses, then registers the callback. A link arriving before anyone subscribes is buffered and
 * handed to the first subscriber.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace FenriRio.UniversalDeepLinking.Providers
{
    public class MacLinkProvider : ILinkProvider
    {
        private readonly bool _isSteamBuild;
        [DllImport("__Internal", EntryPoint = "DeepLink_RegisterCallback")]
        private static extern void DeepLink_RegisterCallback(UniversalLinkCallback callback);

        public MacLinkProvider(bool isSteamBuild)
        {
            _isSteamBuild = isSteamBuild;

            // Must come before Initialize, since OnCompletionCallback dereferences _lastInstance;
            // the newest instance receives every link.
            _lastInstance = this;

            Initialize();
        }

        public bool Initialize()
        {
            DeepLink_RegisterCallback(OnCompletionCallback);
            return true;
        }
        private bool _receivedDataFromLib = false;
        private static string _lastLink = null;
        private static MacLinkProvider _lastInstance;

        [MonoPInvokeCallback(typeof(UniversalLinkCallback))]
        static void OnCompletionCallback(string link)
        {         
            _lastInstance.OnLinkReceived(link);            
        }


        private event Action<string> _linkReceived;
        public event Action<string> LinkReceived
        {
            add
            {
                _linkReceived += value;
                // Replays the buffered link once, then clears the buffer so later subscribers
                // don't get it again.
                if (_receivedDataFromLib)
                {
                    OnLinkReceived(_lastLink);
                    _lastLink = null;
                    _receivedDataFromLib = false;
                }
            }
            remove { _linkReceived -= value; }
        }

        public void PollInfoAfterPause()
        {
        }

        private void OnLinkReceived(string lastLink)
        {
            var l = _linkReceived;
            if (l != null)
            {
                // Null or empty links reach subscribers only in Steam builds; otherwise they are
                // dropped.
                if (!String.IsNullOrEmpty(lastLink) || (String.IsNullOrEmpty(lastLink) && _isSteamBuild))
                    l(lastLink);
            }
            else
            {
                // With no subscriber yet, only the latest link is kept, overwriting any earlier
                // one.
                _receivedDataFromLib = true;
                _lastLink = lastLink;
            }
        }
    }
}
