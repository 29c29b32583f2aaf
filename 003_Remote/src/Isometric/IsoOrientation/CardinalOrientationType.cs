/*
 * The four cardinal directions, serialized as Orientation_ strings through EnumMember. Declaration
 * order is North, South, West, East, so their implicit values are 0 to 3 in that order, not
 * clockwise.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Isometric.IsoOrientation
{
    /// <summary>
    /// Possible cardinal directions.
    /// </summary>
    [DataContract]
    public enum CardinalOrientationType
    {
        [EnumMember(Value = "Orientation_north")]
        [Description("North")]
        North,
        [EnumMember(Value = "Orientation_south")]
        [Description("South")]
        South,
        [EnumMember(Value = "Orientation_west")]
        [Description("West")]
        West,
        [EnumMember(Value = "Orientation_east")]
        [Description("East")]
        East
    }
}
