/*
 * Renewal frequencies whose serialized EnumMember strings count times rather than naming the
 * period: Never serializes as every_1_time and EveryWeek as every_4_times.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Database.Rules
{
    [DataContract]
    public enum AutoRenew
    {
        [EnumMember(Value = "every_1_time")]
        [Description("Never")]
        Never,
        [EnumMember(Value = "every_2_times")]
        [Description("EveryHalfDay")]
        EveryHalfDay,
        [EnumMember(Value = "every_3_times")]
        [Description("EveryDay")]
        EveryDay,
        [EnumMember(Value = "every_4_times")]
        [Description("EveryWeek")]
        EveryWeek
    }
}
