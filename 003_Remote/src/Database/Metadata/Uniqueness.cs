/*
 * Three markers serialized via EnumMember as ntb_start, ntb_end and ntb_passage, with Start, End
 * and Passage descriptions.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Database.Metadata
{
    [DataContract]
    public enum Uniqueness
    {
        [EnumMember(Value = "ntb_start")]
        [Description("Start")]
        Start,

        [EnumMember(Value = "ntb_end")]
        [Description("End")]
        End,

        [EnumMember(Value = "ntb_passage")]
        [Description("Passage")]
        Passage
    }
}
