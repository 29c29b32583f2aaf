/*
 * Serializable OAuth client settings: a switch for support-user login, plus a separate client ID
 * and secret pair for each of the local, dev, stage and prod configurations.
 */
using System;
using System.Runtime.CompilerServices;
using hg.ApiWebKit.OAuthInterceptor;
using hg.ApiWebKit.OAuthInterceptor.models;
using RSG;

namespace Remote.WAKExtensions.OAuth2.Models
{
    [Serializable]
    public class OAuthSettings
    {
        [Serializable]
        public class ClientConfig
        {
            public string ClientID;
            public string ClientSecret;
        }

        public bool enableSupportUserLogin;

        public ClientConfig LocalClientConfig;
        public ClientConfig DevClientConfig;
        public ClientConfig StageClientConfig;
        public ClientConfig ProdClientConfig;
    }
}
