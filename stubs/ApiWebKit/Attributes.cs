// ApiWebKit stand-in (replaces hg.ApiWebKit): the attributes that describe an HttpOperation's request, response and faults.
using System;
using hg.ApiWebKit.core.attributes;

namespace hg.ApiWebKit.core.attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HttpPathAttribute : Attribute
    {
        public HttpPathAttribute(string baseUri = null, string uri = null)
        {
            BaseUri = baseUri;
            Uri = uri;
        }

        public string BaseUri { get; }
        public string Uri { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public abstract class HttpMethodAttribute : Attribute
    {
        protected HttpMethodAttribute(string verb)
        {
            Verb = verb;
        }

        public string Verb { get; }
    }

    public class HttpGETAttribute : HttpMethodAttribute
    {
        public HttpGETAttribute() : base("GET")
        {
        }
    }

    public class HttpPOSTAttribute : HttpMethodAttribute
    {
        public HttpPOSTAttribute() : base("POST")
        {
        }
    }

    public class HttpPUTAttribute : HttpMethodAttribute
    {
        public HttpPUTAttribute() : base("PUT")
        {
        }
    }

    public class HttpDELETEAttribute : HttpMethodAttribute
    {
        public HttpDELETEAttribute() : base("DELETE")
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HttpContentTypeAttribute : Attribute
    {
        public HttpContentTypeAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HttpAcceptAttribute : Attribute
    {
        public HttpAcceptAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HttpTimeoutAttribute : Attribute
    {
        public HttpTimeoutAttribute(float seconds)
        {
            Seconds = seconds;
        }

        public float Seconds { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
    public class HttpRequestHeaderAttribute : Attribute
    {
        public HttpRequestHeaderAttribute(string name, string value = null)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HttpUriSegmentAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HttpFormFieldAttribute : Attribute
    {
        public HttpFormFieldAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public Type Converter { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public abstract class HttpAuthorizationAttribute : Attribute
    {
        public enum PLACEMENT
        {
            INHEADER
        }

        protected HttpAuthorizationAttribute(PLACEMENT placement, string name)
        {
            Placement = placement;
            Name = name;
        }

        public PLACEMENT Placement { get; }
        public string Name { get; }

        public abstract string GetValue();
    }
}

namespace hg.ApiWebKit.mappers
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HttpRequestJsonBodyAttribute : Attribute
    {
        public HttpRequestJsonBodyAttribute(bool required = false)
        {
            Required = required;
        }

        public bool Required { get; }
        public Type Converter { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HttpRequestBinaryBodyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HttpResponseJsonBodyAttribute : Attribute
    {
        public HttpResponseJsonBodyAttribute(bool required = false)
        {
            Required = required;
        }

        public bool Required { get; }
        public Type Converter { get; set; }
    }
}

namespace hg.ApiWebKit.faulters
{
    public enum HttpFaultWhenCondition
    {
        IsMatch,
        IsNotMatch
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HttpFaultNon2XXAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class HttpFaultWhenAttribute : Attribute
    {
        public HttpFaultWhenAttribute(string path, HttpFaultWhenCondition condition, object value)
        {
            Path = path;
            Condition = condition;
            Value = value;
        }

        public string Path { get; }
        public HttpFaultWhenCondition Condition { get; }
        public object Value { get; }
    }
}

namespace hg.ApiWebKit.OAuthInterceptor.mappers
{
    public class OAuthAuthorizationAttribute : HttpAuthorizationAttribute
    {
        public OAuthAuthorizationAttribute(PLACEMENT placement, string name, bool parameterIsRedundant = false) : base(placement, name)
        {
            ParameterIsRedundant = parameterIsRedundant;
        }

        public bool ParameterIsRedundant { get; }

        public override string GetValue()
        {
            var token = Configuration.Interceptor?.TokenInformation;
            if (string.IsNullOrEmpty(token?.AccessToken))
            {
                return null;
            }
            return (string.IsNullOrEmpty(token.TokenType) ? "Bearer" : token.TokenType) + " " + token.AccessToken;
        }
    }
}
