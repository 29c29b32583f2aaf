/*
 * Converter that serializes a field value to a JSON string with Json.NET default settings. Null
 * input returns null and leaves successful false.
 */
using System.Reflection;
using hg.ApiWebKit;
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace Remote.WAKExtensions.Converters
{
    public class SerializeJsonNet : IValueConverter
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
                var obj = JsonConvert.SerializeObject(input);
                successful = true;
                return obj;
            }
            catch(Exception e)
            {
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
