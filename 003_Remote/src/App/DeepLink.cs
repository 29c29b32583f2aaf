/*
 * Holds a parsed deep link. Its payload travels as Base64-encoded JSON in the state query
 * parameter, next to an auth code. The nested factory unescapes and decodes the state,
 * deserializes it, and attaches the code and the link address without its query. Whoever processes
 * the link clears each part as it handles it. The HasConsumed properties report when the login
 * part, the scene part and finally the whole link are done.
 */
using System;
using FenriRio.UniversalDeepLinking;
using JetBrains.Annotations;
using LoginScreen;
using Newtonsoft.Json;
using Remote;
using SceneChange;
using UI;
using UI.BlockUI;
using UnityEngine;
using UnityEngine.Networking;
using Utils;
using Zenject;

namespace App {
    public class DeepLink {
        /// <summary>
        /// The link counts as fully handled only when the login fields, the scene, the main-menu
        /// screen and the challenge ID have all been cleared to null.
        /// </summary>
        [JsonIgnore]
        public bool HasConsumedLink => HasConsumedLogin && HasConsumedScene && MainMenuScreen == null && UserChallengeID == null;

        [CanBeNull]
        public string RedirectURI { get; set; }

        public class Factory : IFactory<LinkActivation, DeepLink> {
            public const string KEY_AUTH_CODE = "code";
            public const string KEY_STATE = "state";

            public DeepLink Create(LinkActivation la) {
                // A link without a query gives an empty DeepLink, and every field of that object
                // is null, so HasConsumedLink is already true.
                if (la.QueryString.Count == 0) {
                    return new DeepLink();
                }

                // Both state and code must be present. A missing one throws, and the caller
                // reports that as a bad link.
                if (!la.QueryString.TryGetValue(KEY_STATE, out var state) ||
                    !la.QueryString.TryGetValue(KEY_AUTH_CODE, out var authCode)) {
                    throw new ArgumentException("All deeplinks must have an AuthCode and State params");
                }

                // Order matters: URL-unescape first, then Base64-decode as UTF-8, then parse as
                // JSON.
                var base64State = UnityWebRequest.UnEscapeURL(state);
                var decodeBase64 = EncodingForBase64.DecodeBase64(System.Text.Encoding.UTF8, base64State);
                var deeplink = JsonConvert.DeserializeObject<DeepLink>(decodeBase64);
                deeplink.AuthCode = authCode;
                // Example: the address "a/b/?code=1&state=2" becomes "a/b/", and trimming the
                // trailing slash leaves "a/b".
                deeplink.RedirectURI = RemoveQueryParams(la.Uri).TrimEnd('/', '\\');
                return deeplink;
            }

            private string RemoveQueryParams(string uri) {
                // Create only calls this when the query is non-empty, and it cuts the address at
                // the first '?'.
                return uri.Substring(0, uri.IndexOf('?'));
            }
        }

        /// <summary>
        /// Required.Always makes deserialization throw when user_id is absent.
        /// </summary>
        [JsonProperty("user_id", Required = Required.Always)]
        public int? UserID { get; set; }

        public GameScene? Scene { get; set; }

        /// <summary>
        /// The JSON "scene" string passes through this private property. A name that is not a
        /// GameScene member is logged and leaves Scene null, so the link then looks as if it has no
        /// scene. The getter returns an empty string when Scene is null.
        /// </summary>
        [JsonProperty("scene", Required = Required.Always)]
        [UsedImplicitly]
        private string SceneBacking {
            get => Scene.ToString();
            set {
                try {
                    Scene = (GameScene) Enum.Parse(typeof(GameScene), value);
                } catch (Exception e) {
                    Debug.LogException(e);
                    Scene = null;
                }
            }
        }

        [JsonProperty("userchallenge_id")]
        public int? UserChallengeID { get; set; }

        [JsonProperty("screen")]
        public string MainMenuScreen { get; set; }

        [JsonIgnore]
        public bool HasConsumedLogin => AuthCode == null && UserID == null && RedirectURI == null;

        [JsonIgnore]
        public bool HasConsumedScene => !Scene.HasValue;

        /// <summary>
        /// Not read from the JSON; the factory fills it from the code query parameter.
        /// </summary>
        [JsonIgnore]
        public string AuthCode { get; set; }
    }
}
