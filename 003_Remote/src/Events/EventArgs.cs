/*
 * Defines event argument types and the exception types used in the game's web request and
 * classroom flows. WebRequestException carries an HTTP status code, an optional error type and a
 * localized message built from a server error response. OAuthException extends it: it keeps the
 * OAuth fault and, on first access, classifies it into an OAuthErrorType from the fault's error
 * type, hint and description and from the grant type of the request.
 */
using System;
using System.Linq;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses;
using Analytics;
using hg.ApiWebKit;
using hg.ApiWebKit.Core;
using hg.ApiWebKit.OAuthInterceptor.models;
using System.Text.RegularExpressions;

namespace Events
{
    /// <summary>
    /// Wraps a single payload of any type in a read-only field, so events can carry data without a
    /// dedicated args class.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public readonly T Content;

        public EventArgs(T content)
        {
            Content = content;
        }
    }

    public class ChallengeEntityEvent : EventArgs
    {
        public readonly ChallengeEntity ChallengeEntity;

        public ChallengeEntityEvent(ChallengeEntity challengeEntity)
        {
            ChallengeEntity = challengeEntity;
        }
    }

    public class UserDenyException : Exception
    {
        public UserDenyException() { }
    }

    public class DuplicateUserException : Exception
    {
        public DuplicateUserException() : base("This user has already been added.") { }
    }

    /// <summary>
    /// Thrown when a user joins a classroom that has been marked as full
    /// </summary>
    public class ClassroomOverflowException : Exception
    {
        public ClassroomOverflowException() : base("This classroom is overflowed and cannot be accessed by the student") { }
    }

    public class NoClassroomsException : Exception
    {
        public NoClassroomsException() : base("You have not created at least one classroom, so the game cannot load.") { }
    }

    public class DuplicateWebRequestException : Exception
    {
        /// <summary>
        /// The default message can be replaced by the caller.
        /// </summary>
        public DuplicateWebRequestException(string message = "We currently only support one WebRequest of each type at a time") : base(message) { }
    }

    public class OAuthException : WebRequestException
    {
        private readonly OAuthFault oAuthFault;
        /// <summary>
        /// Null until OAuthErrorType is first read, then it holds the computed result.
        /// </summary>
        private OAuthErrorType? oAuthErrorType;

        /// <summary>
        /// The base constructor adds the status code in front of this text, so the final message
        /// reads "status: error: description - On request with grant type: ...".
        /// </summary>
        public OAuthException(OAuthFault oAuthFault, HttpStatusCode statusCode, string grantType) : base($"{oAuthFault.error}: {oAuthFault.error_description} - On request with grant type: {grantType}- With Error URI: {oAuthFault.error_uri}- With Hint: \"{oAuthFault.hint}\" ", statusCode)
        {
            this.oAuthFault = oAuthFault;
            GrantType = grantType;
        }

        public string GrantType { get; }

        public string ErrorDescription => oAuthFault.error_description;
        public string Hint => oAuthFault.hint;

        public OAuthErrorType OAuthErrorType
        {
            get
            {
                // The classification runs once and is then cached, because the fault and the grant
                // type cannot change after construction.
                if (!oAuthErrorType.HasValue)
                {
                    oAuthErrorType = EvaluateOAuthErrorType();
                }

                return oAuthErrorType.Value;
            }
        }

        /// <summary>
        /// Only invalid_request and invalid_grant can fall through to the final Generic return. The
        /// other listed type maps directly to InvalidClient, and any unlisted type maps to Generic.
        /// </summary>
        private OAuthErrorType EvaluateOAuthErrorType()
        {
            switch (oAuthFault.ErrorType)
            {
                case OAuthFault.AccessTokenErrorType.invalid_request:
                    // The patterns are case-sensitive and need at least one character between
                    // "token" and the keyword. They are tried in order, so a hint that mentions
                    // both "revoked" and "expired" gives TokenRevoked. Regex.IsMatch throws on
                    // null input, so this path needs a non-null hint.
                    if (Regex.IsMatch(Hint, ".*token.+revoked.*"))
                    {
                        return Events.OAuthErrorType.TokenRevoked;
                    }

                    if (Regex.IsMatch(Hint, ".*token.+expired.*"))
                    {
                        return Events.OAuthErrorType.TokenExpired;
                    }

                    // This check reads the error description, unlike the two checks above, which
                    // read the hint.
                    if (Regex.IsMatch(ErrorDescription, ".*token.+invalid.*"))
                    {
                        return Events.OAuthErrorType.TokenInvalid;
                    }

                    break;
                // Only the grant types "password" and "refresh_with_password" count as bad
                // credentials; any other grant type falls through to Generic.
                case OAuthFault.AccessTokenErrorType.invalid_grant:
                    if (GrantType == "password")
                    {
                        return Events.OAuthErrorType.InvalidCredentials;
                    }
                    if (GrantType == "refresh_with_password")
                    {
                        return Events.OAuthErrorType.InvalidCredentials;
                    }
                    break;
                case OAuthFault.AccessTokenErrorType.invalid_client:
                    return Events.OAuthErrorType.InvalidClient;
                default:
                    return Events.OAuthErrorType.Generic;
            }

            return Events.OAuthErrorType.Generic;
        }
    }

    public class WebRequestException : Exception
    {
        /// <summary>
        /// The integer status code is cast to HttpStatusCode, but the message uses the raw number,
        /// so 404 with "Not found" gives "404: Not found".
        /// </summary>
        public WebRequestException(string message, int statusCode) : base($"{statusCode}: {message}")
        {
            StatusCode = (HttpStatusCode) statusCode;
        }

        public WebRequestException(string message, HttpStatusCode statusCode) : base($"{statusCode}: {message}")
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// The message is only the status code's text.
        /// </summary>
        public WebRequestException(HttpStatusCode statusCode) : base(statusCode.ToString())
        {
            StatusCode = statusCode;
        }

        public WebRequestException(string message, HttpStatusCode statusCode, string errorType) :
            base($"{statusCode}: {message}")
        {
            StatusCode = statusCode;
            ErrorType = errorType;
        }

        /// <summary>
        /// Unlike the other constructors, this one uses the message as given, with no status code
        /// prefix.
        /// </summary>
        public WebRequestException(string message, HttpStatusCode statusCode, ErrorResponse operationError)
            : base(message)
        {
            StatusCode = statusCode;

            // When there is no error response, ErrorType and LocalizedMessage stay null.
            if (operationError == null) return;
            ErrorType = operationError.Type;

            // A missing key gives an empty string rather than null, so callers can tell that an
            // error response did arrive.
            if (string.IsNullOrEmpty(operationError.ClientErrorKey))
            {
                LocalizedMessage = "";
                return;
            }

            if (operationError.Variables == null || operationError.Variables.Count == 0)
            {
                LocalizedMessage = I2.Loc.LocalizationManager.GetTranslation(operationError.ClientErrorKey);
            }
            else
            {
                // The translation is used as a format string. For example, "Class {0} is full"
                // with the variables ["A"] gives "Class A is full". A format error, such as a
                // placeholder index beyond the variable count, is logged and gives an empty
                // message instead of escaping the constructor.
                try
                {
                    var translatedMessage = I2.Loc.LocalizationManager.GetTranslation(operationError.ClientErrorKey);
                    var variables = operationError.Variables.ToArray();
                    LocalizedMessage = string.Format(translatedMessage, variables);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    LocalizedMessage = "";
                }
            }
        }

        public HttpStatusCode StatusCode { get; }
        public string LocalizedMessage { get; }
        public string ErrorType { get; }
    }
}
