/*
 * Content categories for metadata. DataContract serialization writes and reads each member through
 * its tb_ string from EnumMember, while Description gives a display name equal to the member name;
 * renaming a member is safe for serialization but changing an EnumMember value breaks stored data.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Database.Metadata
{
    [DataContract]
    public enum Category
    {
        [EnumMember(Value = "tb_building")]
        [Description("Building")]
        Building,
        
        [EnumMember(Value = "tb_vegetation")]
        [Description("Vegetation")]
        Vegetation,
        
        [EnumMember(Value = "tb_animal")]
        [Description("Animal")]
        Animal,
        
        [EnumMember(Value = "tb_transport")]
        [Description("Transport")]
        Transport,
        
        [EnumMember(Value = "tb_chainables")]
        [Description("Chainables")]
        Chainables,
        
        [EnumMember(Value = "tb_small")]
        [Description("Small")]
        Small,
        
        [EnumMember(Value = "tb_light")]
        [Description("Light")]
        Light
    }
}
