/*
 * Event argument types that carry one part metadata or one color.
 */
using System;
using Database.Metadata;

namespace PlayerCreation.UI
{
    public class MetadataArgs<TMetadata> : EventArgs where TMetadata : CharacterObjectMetadata
    {
        public readonly TMetadata Metadata;

        public MetadataArgs(TMetadata metadata)
        {
            Metadata = metadata;
        }
    }

    /// <summary>
    /// Color32 here is a type parameter, so Color has whatever type the caller supplies.
    /// </summary>
    public class ColorArgs<Color32> : EventArgs
    {
        public readonly Color32 Color;

        public ColorArgs(Color32 color)
        {
            Color = color;
        }
    }
}
