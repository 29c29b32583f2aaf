using System;
using System.Reflection;
using UnityEngine;

namespace Utils
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// Copy's a UnityEngine.Component values through reflection so the component can live in a diffirent GameObject, should be only used on Editor.
        /// </summary>
        public static T GetCopyOf<T>(this Component comp, T other) where T : Component
        {
            Type type = comp.GetType();
            // Only an exact runtime type match is copied. A subclass of the other component's type
            // returns null.
            if (type != other.GetType()) return null; // type mis-match
            // DeclaredOnly limits the copy to members declared on the concrete type. Inherited
            // fields and properties are not copied.
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
            PropertyInfo[] pinfos = type.GetProperties(flags);
            foreach (var pinfo in pinfos)
            {
                // Read-only properties are skipped. A setter that throws is ignored, and the rest
                // are still copied.
                if (pinfo.CanWrite)
                {
                    try
                    {
                        pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                    }
                    catch
                    {
                        // In some cases, some properties values cannot be set, so we just skip them 
                    }
                }
            }
            FieldInfo[] finfos = type.GetFields(flags);
            foreach (var finfo in finfos)
            {
                // Unlike the property loop, field writes are not guarded, so a failing field
                // aborts the copy.
                finfo.SetValue(comp, finfo.GetValue(other));
            }
            return comp as T;
        }
    }
}
