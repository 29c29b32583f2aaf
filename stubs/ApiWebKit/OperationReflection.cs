// ApiWebKit stand-in (replaces hg.ApiWebKit): reads an operation's attributes into a request and maps an answer into its fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.faulters;
using hg.ApiWebKit.mappers;
using hg.LitJson;
using Newtonsoft.Json;
using WAK.Utils;

namespace hg.ApiWebKit.Core
{
    public static class OperationReflection
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T Find<T>(Type type) where T : Attribute
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var found = t.GetCustomAttributes(typeof(T), false);
                if (found.Length > 0)
                {
                    return (T)found[0];
                }
            }
            return null;
        }

        private static IEnumerable<T> All<T>(Type type) where T : Attribute
        {
            var chain = new List<Type>();
            for (var t = type; t != null; t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (T attribute in t.GetCustomAttributes(typeof(T), false))
                {
                    yield return attribute;
                }
            }
        }

        private static IEnumerable<(FieldInfo Field, T Attribute)> Fields<T>(Type type) where T : Attribute
        {
            for (var t = type; t != null && t != typeof(HttpOperation); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Members))
                {
                    foreach (T attribute in field.GetCustomAttributes(typeof(T), false))
                    {
                        yield return (field, attribute);
                    }
                }
            }
        }

        public static HttpRequest BuildRequest(HttpOperation operation, string transactionId)
        {
            var type = operation.GetType();
            var model = new HttpRequestModel
            {
                TransactionId = transactionId,
                Verb = Find<HttpMethodAttribute>(type)?.Verb ?? "GET",
                ContentType = Find<HttpContentTypeAttribute>(type)?.Value,
                Accept = Find<HttpAcceptAttribute>(type)?.Value,
                Timeout = Find<HttpTimeoutAttribute>(type)?.Seconds ?? Configuration.GetSetting<float>("request-timeout")
            };
            var path = Find<HttpPathAttribute>(type);
            var uri = path?.Uri ?? "";
            foreach (var (field, _) in Fields<HttpUriSegmentAttribute>(type))
            {
                var value = Uri.EscapeDataString(Format(field.GetValue(operation)));
                uri = Regex.Replace(uri, @"\{\$" + Regex.Escape(field.Name) + @"\}", _ => value, RegexOptions.IgnoreCase);
            }
            model.Uri = model.EscapedUri = UriUtility.Combine(Configuration.GetBaseUri(path?.BaseUri), uri);
            foreach (var header in All<HttpRequestHeaderAttribute>(type))
            {
                if (header.Value != null)
                {
                    model.Headers[header.Name] = header.Value;
                }
            }
            foreach (var authorization in All<HttpAuthorizationAttribute>(type))
            {
                var value = authorization.GetValue();
                if (value != null)
                {
                    model.Headers[authorization.Name] = value;
                }
            }
            foreach (var (field, header) in Fields<HttpRequestHeaderAttribute>(type))
            {
                var value = field.GetValue(operation);
                if (value != null)
                {
                    model.Headers[header.Name] = Format(value);
                }
            }
            foreach (var (field, form) in Fields<HttpFormFieldAttribute>(type))
            {
                if (Convert(form.Converter, field.GetValue(operation), field, out var value) && value != null)
                {
                    model.Form[form.Name] = Format(value);
                }
            }
            foreach (var (field, body) in Fields<HttpRequestJsonBodyAttribute>(type))
            {
                if (Convert(body.Converter, field.GetValue(operation), field, out var value))
                {
                    model.Body = Encoding.UTF8.GetBytes(value as string ?? JsonConvert.SerializeObject(value));
                    model.ContentType ??= "application/json";
                }
            }
            foreach (var (field, _) in Fields<HttpRequestBinaryBodyAttribute>(type))
            {
                model.Body = field.GetValue(operation) as byte[];
            }
            return new HttpRequest(operation, model);
        }

        public static bool MapResponse(HttpOperation operation, HttpResponse response)
        {
            var type = operation.GetType();
            var faulted = false;
            foreach (var (field, body) in Fields<HttpResponseJsonBodyAttribute>(type))
            {
                object value;
                bool successful;
                if (body.Converter != null)
                {
                    value = ((IValueConverter)Activator.CreateInstance(body.Converter)).Convert(response.Text, field, out successful);
                }
                else
                {
                    try
                    {
                        value = JsonMapper.ToObject(response.Text, field.FieldType);
                        successful = value != null;
                    }
                    catch (JsonException)
                    {
                        value = null;
                        successful = false;
                    }
                }
                if (successful)
                {
                    field.SetValue(operation, value);
                }
                else
                {
                    faulted |= body.Required;
                }
            }
            if (Find<HttpFaultNon2XXAttribute>(type) != null && !response.Is2XX)
            {
                faulted = true;
            }
            foreach (var fault in All<HttpFaultWhenAttribute>(type))
            {
                var equal = Equals(Read(operation, fault.Path)?.ToString(), fault.Value?.ToString());
                faulted |= fault.Condition == HttpFaultWhenCondition.IsMatch ? equal : !equal;
            }
            return faulted;
        }

        private static bool Convert(Type converter, object input, FieldInfo field, out object value)
        {
            if (converter == null)
            {
                value = input;
                return true;
            }
            value = ((IValueConverter)Activator.CreateInstance(converter)).Convert(input, field, out var successful);
            return successful;
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return "";
                case bool flag:
                    return flag ? "true" : "false";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        private static object Read(object target, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (target == null)
                {
                    return null;
                }
                object next = null;
                for (var t = target.GetType(); t != null; t = t.BaseType)
                {
                    var field = t.GetField(name, Members);
                    var property = field == null ? t.GetProperty(name, Members) : null;
                    if (field != null || property != null)
                    {
                        next = field != null ? field.GetValue(target) : property.GetValue(target);
                        break;
                    }
                }
                target = next;
            }
            return target;
        }
    }
}
