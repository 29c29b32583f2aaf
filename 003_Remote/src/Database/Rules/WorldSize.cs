/*
 * World size tiers from Micro to ExtraLarge. Their serialized EnumMember strings are time
 * intervals, every_15_minutes through every_24_hours, not size names.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Database.Rules
{
	[DataContract]
	public enum WorldSize
	{
		[EnumMember(Value = "every_15_minutes")]
		[Description("Micro")]
		Micro,

		[EnumMember(Value = "every_2_hours")]
		[Description("Small")]
		Small,

		[EnumMember(Value = "every_4_hours")]
		[Description("Medium")]
		Medium,

		[EnumMember(Value = "every_12_hours")]
		[Description("Large")]
		Large,

		[EnumMember(Value = "every_24_hours")]
		[Description("ExtraLarge")]
		ExtraLarge
	}
}
