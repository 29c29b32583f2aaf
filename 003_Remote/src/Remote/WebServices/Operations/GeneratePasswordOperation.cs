/*
 * Asks the server, without credentials, to generate a password, passing the current language code
 * as the lang query value.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using JetBrains.Annotations;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Newtonsoft.Json;
using App;
using Object = UnityEngine.Object;

namespace Remote.WebServices.Operations
{
    [HttpPath("localhost", "/api/generate_password?lang={$Lang}")]
    [HttpContentType("application/json"), HttpGET]
    public class GeneratePasswordOperation : UncredentialedOperation<PasswordEntity>,
        IGeneratePasswordOperation
    {
        private readonly ILanguageManager languageManager;

        public GeneratePasswordOperation(ILanguageManager languageManager)
        {
            this.languageManager = languageManager;
        }

        [UsedImplicitly, HttpUriSegment] public string Lang;

        public override IPromise<PasswordEntity> Send()
        {
            // The language is read at send time, not in the constructor, so a language change
            // after the operation is built still reaches the query; anything already in Lang is
            // overwritten.
            Lang = languageManager.LanguageCode;
            return base.Send();
        }
    }
}
