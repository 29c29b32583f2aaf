// Zenject stand-in (replaces Extenject): ZenjectBinding, the component by which a scene object binds its components in its context.
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes
        {
            Self,
            AllInterfaces,
            AllInterfacesAndSelf,
            BaseType
        }

        [SerializeField] private Component[] _components = new Component[0];
        [SerializeField] private string _identifier = string.Empty;
        [SerializeField] private BindTypes _bindType = BindTypes.Self;

        public Component[] Components { get => _components; set => _components = value; }
        public string Identifier { get => _identifier; set => _identifier = value; }
        public BindTypes BindType { get => _bindType; set => _bindType = value; }

        /// <summary>
        /// Only the given container is used: this stub has no per-binding context override, which
        /// Zenject's ZenjectBinding offers.
        /// </summary>
        internal void Install(DiContainer container)
        {
            foreach (var c in _components.Where(x => x != null))
            {
                var t = c.GetType();
                var contracts = _bindType == BindTypes.Self ? new[] { t } : _bindType == BindTypes.BaseType ? new[] { t.BaseType }
                    : _bindType == BindTypes.AllInterfaces ? t.GetInterfaces() : t.GetInterfaces().Append(t).ToArray();
                container.Bind(contracts).WithId(string.IsNullOrEmpty(_identifier) ? null : _identifier).FromInstance(c);
            }
        }
    }
}
