/*
 * Converter that turns a response body string into an object of the target field's type with
 * Json.NET and reports success through the out flag.
 */
using System.Reflection;
using hg.ApiWebKit;
using Newtonsoft.Json;
using UnityEngine;

namespace Remote.WAKExtensions.Converters
{
    public class DeserializeJsonNet : IValueConverter
    {
        public object Convert(object input, FieldInfo targetField, out bool successful, params object[] parameters)
        {
            successful = false;

            if(input == null)
            {
                return null;
            }

            try
            {
                // A cast fails if input is not a string; the catch below handles that case like a
                // parse error.
                var obj = JsonConvert.DeserializeObject((string)input, targetField.FieldType);
                successful = true;
                return obj;
            }
            catch (System.Exception e)
            {
                // Failures on the backing field of an auto-property named Error are dropped
                // silently unless log-WARNING is on. Every other failure logs the exception and
                // any inner exception. Both paths return null with successful false.
                if(targetField.Name == "<Error>k__BackingField" && !Configuration.GetSetting<bool>("log-WARNING"))
                {
                    return null;
                }

                Debug.LogException(e);
                if(e.InnerException != null)
                {
                    Debug.LogException(e.InnerException);
                }
                return null;
            }
        }
    }
}
