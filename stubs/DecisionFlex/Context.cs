// DecisionFlex stand-in (replaces TenPN's DecisionFlex asset): the named values that actions and considerations are scored against.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TenPN.DecisionFlex
{
    public enum Logging
    {
        Silent,
        Loud
    }

    public interface IContext
    {
        bool HasContext(string name);

        T GetContext<T>(string name);
    }

    public class ContextDictionary : IContext
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetContext(string name, object value)
        {
            values[name] = value;
        }

        public bool HasContext(string name) => values.ContainsKey(name);

        public T GetContext<T>(string name)
        {
            var value = values[name];
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public class HierarchicalContext : IContext
    {
        private readonly IContext[] contexts;

        public HierarchicalContext(params IContext[] contexts)
        {
            this.contexts = contexts;
        }

        public bool HasContext(string name) => contexts.Any(c => c.HasContext(name));

        public T GetContext<T>(string name)
        {
            var context = contexts.FirstOrDefault(c => c.HasContext(name));
            if (context == null)
            {
                throw new KeyNotFoundException("No context named " + name);
            }
            return context.GetContext<T>(name);
        }
    }

    public abstract class ContextFactory : MonoBehaviour
    {
        public abstract IList<IContext> AllContexts(Logging loggingSetting);
    }
}
