/*
 * Gives a passage blocker its base: on injection it creates an IsoObjectBase from its own
 * IsoObject and parents it one unit forward along z. BaseEnabled shows or hides that base by
 * toggling its GameObject, and needs Construct to have run first.
 */
namespace WorldObject
{
    using Isometric.Placeholder;

    using IsoTools;
    using IsoTools.Physics;

    using UnityEngine;

    using WorldEditing.Components;

    using Zenject;

    public class PassageBlocker : MonoBehaviour, IIsoBaseObject
    {
        private IsoObjectBase isoBase;

        [Inject]
        public void Construct(IsoObjectBase.Factory baseFactory)
        {
            var isoObject = this.GetComponent<IsoObject>();

            this.isoBase = baseFactory.Create(isoObject);
            var baseTransform = this.isoBase.transform;
            baseTransform.SetParent(this.gameObject.transform);
            baseTransform.localPosition = Vector3.forward;
        }

        public bool BaseEnabled
        {
            get => this.isoBase.gameObject.activeSelf;
            set => this.isoBase.gameObject.SetActive(value);
        }
    }
}
