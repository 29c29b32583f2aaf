/*
 * Opens a page on the API host in the system browser, using a connection token fetched just
 * before. Callers set RelativeURL and Parameters before calling Execute.
 */
using System.Collections.Generic;
using Remote.WAKExtensions.OAuth2;
using Remote.WebServices;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using UnityEngine;
using WWWForm = WAK.WWWForm;

namespace Remote.Commands
{
    public class OpenTeacherPlatformCommand : global::Commands.ICommand
    {
        public string RelativeURL { get; set; }

        public readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();
        private readonly AccessTokenInterceptor accessTokenInterceptor;
        private readonly IGetEntityPromiseOperation<ConnectionTokenEntity> connectionTokenOperation;
        private readonly WebServiceInitializer webServiceInitializer;

        public OpenTeacherPlatformCommand(WebServiceInitializer webServiceInitializer,
            AccessTokenInterceptor accessTokenInterceptor,
            IGetEntityPromiseOperation<ConnectionTokenEntity> connectionTokenOperation)
        {
            this.webServiceInitializer = webServiceInitializer;
            this.accessTokenInterceptor = accessTokenInterceptor;
            this.connectionTokenOperation = connectionTokenOperation;
        }

        public void Execute()
        {
            // The URL is built only after the token request resolves, so Execute returns before
            // the browser opens.
            connectionTokenOperation.Send()
                .Then(token =>
                {
                    // For RelativeURL "a/b", token T and one parameter k=v, the result is ApiUri +
                    // "/a/b?client-token=T&k=v"; keys and values are appended as given.
                    string URL = webServiceInitializer.ApiUri + "/" + RelativeURL + "?client-token=" + token.Token;

                    foreach (KeyValuePair<string, string> parameter in Parameters)
                    {
                        URL += "&" + parameter.Key + "=" + parameter.Value;
                    }

                    Application.OpenURL(URL);
                });
        }
    }
}
