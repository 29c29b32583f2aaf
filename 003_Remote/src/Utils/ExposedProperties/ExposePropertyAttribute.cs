/*
 * A marker attribute that carries no data and may be applied only to properties.
 */
using System;

namespace Utils.ExposedProperties
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ExposePropertyAttribute : Attribute
    {
    }
}
