/*
 * Passes a value through unchanged, but marks success only when the value is non-null and, for
 * strings, non-empty.
 */
using System;
using System.Reflection;
using hg.ApiWebKit;

namespace Remote.WAKExtensions.Converters
{
    public class IfNotNullConverter : IValueConverter
    {
        public object Convert(object input, FieldInfo targetField, out bool successful, params object[] parameters)
        {
            successful = false;

            // An empty string is returned as it is while successful stays false, so null and empty
            // both count as failed conversions.
            if(input is string stringVal &&
                string.IsNullOrEmpty(stringVal))
            {
                return stringVal;
            }

            if(input == null)
            {
                return null;
            }

            successful = true;
            return input;
        }
    }
}
