/*
 * Holds two pieces. One is a command that flattens the z positions of an object's renderers. The
 * other is the data component for unique world objects, which sets its object type to Unique when
 * Unity calls Start and carries two fixed prefab IDs.
 */
using System;
using System.Collections.Generic;
using Database.Metadata;

namespace WorldObject
{
    public class ReorganizeDepthCommand
    {
        public UnityEngine.GameObject TargetObject { get; set; }

        public void Execute()
        {
            // A null target makes Execute do nothing.
            if (TargetObject == null)
            {
                return;
            }

            var meshInstances = TargetObject.GetComponentsInChildren<Anima2D.SpriteMeshInstance>();
            var spriteRenderers = TargetObject.GetComponentsInChildren<UnityEngine.SpriteRenderer>();
            var renderers = new List<UnityEngine.GameObject>();

            for (var i = 0; i < meshInstances.Length; i++)
            {
                renderers.Add(meshInstances[i].gameObject);
            }
            for (var i = 0; i < spriteRenderers.Length; i++)
            {
                renderers.Add(spriteRenderers[i].gameObject);
            }

            // With several renderers, each local z is scaled by 0.00001, which keeps their
            // relative order; for example, z 200 becomes 0.002. A single renderer gets z 0, and no
            // renderers leaves everything unchanged.
            if (renderers.Count > 1)
            {
                for (var i = 0; i < renderers.Count; i++)
                {
                    var pos = renderers[i].transform.localPosition;
                    renderers[i].transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, pos.z * 0.00001f);
                }
            }
            else if (renderers.Count == 1)
            {
                var pos = renderers[0].transform.localPosition;
                renderers[0].transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, 0);
            }
        }
    }

    public class UniqueObjectData : BaseWorldObjectData
    {
        public const int START_PREFAB_ID = -690468697;
        public const int END_PREFAB_ID = 970627951;
        [Obsolete] public Uniqueness Uniqueness;

        public void Start() => ObjectType = WorldObjectType.Unique;
    }
}
