/*
 * String constants naming the web service error types. Each of the twelve values is spelled
 * exactly like its constant name, so code can compare an error type string against a named
 * constant instead of a literal. The class holds nothing else.
 */
namespace Remote.WebServices
{
	public class WebServicesErrorType
	{
		public const string ACTION_NOT_ALLOWED = "ACTION_NOT_ALLOWED";
		public const string NO_LICENCE_FOUND = "NO_LICENCE_FOUND";
		public const string RESOURCE_NOT_FOUND = "RESOURCE_NOT_FOUND";
		public const string FORM_VALIDATION_ERROR = "FORM_VALIDATION_ERROR";
		public const string INVALID_CREDENTIALS = "INVALID_CREDENTIALS";
		public const string BAD_REQUEST = "BAD_REQUEST";
		public const string AUTHENTICATION_REQUIRED = "AUTHENTICATION_REQUIRED";
		public const string OBSOLETE_VERSION = "OBSOLETE_VERSION";
		public const string ACCESS_DENIED = "ACCESS_DENIED";
		public const string UNAUTHORIZED = "UNAUTHORIZED";
		public const string ALREADY_EXIST = "ALREADY_EXIST";
		public const string USERNAME_NOT_AVAILABLE = "USERNAME_NOT_AVAILABLE";
	}
}
