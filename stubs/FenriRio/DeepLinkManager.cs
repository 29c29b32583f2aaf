// Deep-linking stand-in (replaces FenriRio Universal Deep Linking): takes links from the command line, the platform provider and ManuallyTriggerDeepLink, and raises LinkActivated (links come in order, kept until someone listens).
using System;
using System.Collections.Generic;
using System.Linq;
using FenriRio.UniversalDeepLinking.Providers;

namespace FenriRio.UniversalDeepLinking
{
    public class DeepLinkManager
    {
        private static DeepLinkManager instance;
        private readonly List<LinkActivation> pending = new List<LinkActivation>();
        private Action<LinkActivation> linkActivated;
        private ILinkProvider provider;

        private DeepLinkManager()
        {
        }

        public static DeepLinkManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DeepLinkManager();
                    instance.provider = LinkProviderFactory.Create(instance);
                    var link = Environment.GetCommandLineArgs().Skip(1).FirstOrDefault(IsLink);
                    if (link != null)
                    {
                        instance.ManuallyTriggerDeepLink(link);
                    }
                }
                return instance;
            }
        }

        public event Action<LinkActivation> LinkActivated
        {
            add
            {
                linkActivated += value;
                var links = pending.ToArray();
                pending.Clear();
                foreach (var link in links)
                {
                    value(link);
                }
            }
            remove
            {
                linkActivated -= value;
            }
        }

        public void ManuallyTriggerDeepLink(string link)
        {
            var activation = new LinkActivation(link);
            var handlers = linkActivated;
            if (handlers == null)
            {
                pending.Add(activation);
                return;
            }
            handlers(activation);
        }

        private static bool IsLink(string argument)
        {
            return System.Uri.TryCreate(argument?.Trim(), UriKind.Absolute, out var uri) && uri.Scheme != System.Uri.UriSchemeFile;
        }
    }
}
