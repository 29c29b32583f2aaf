// Zenject stand-in (replaces Extenject): injection attributes, lifecycle interfaces, InjectContext and ZenjectException.
using System;

namespace Zenject
{
    public enum InjectSources
    {
        Any,
        Local,
        Parent,
        AnyParent
    }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public abstract class InjectAttributeBase : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
        public InjectSources Source { get; set; }
    }

    public class InjectAttribute : InjectAttributeBase
    {
    }

    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute()
        {
            Optional = true;
        }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }

        public ZenjectException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface IFixedTickable
    {
        void FixedTick();
    }

    public interface ILateTickable
    {
        void LateTick();
    }

    /// <summary>
    /// Zenject's InjectContext also links to a parent context and carries a fallback value. This
    /// stub has neither, so a context describes only the one member being resolved.
    /// </summary>
    public class InjectContext
    {
        public DiContainer Container { get; set; }
        public Type MemberType { get; set; }
        public object Identifier { get; set; }
        public string MemberName { get; set; }
        public Type ObjectType { get; set; }
        public object ObjectInstance { get; set; }
        public bool Optional { get; set; }
        public InjectSources SourceType { get; set; }
        // A shared binding's new component is cached as soon as it is added, before it is injected (circular member injection).
        internal Action<object> Constructed;
    }
}
