/*
 * Grading schemes whose Description attribute holds a key string, for example pass_failed for
 * PassFail.
 */
using System.ComponentModel;
using System.Security.Policy;

namespace Database.Rules
{
	/// <summary>
	/// Grading schemes.
	/// </summary>
	public enum GradeStyle
	{
		[Description("pass_failed")]
		PassFail,
		[Description("grade_letter")]
		LetterGrade,
		[Description("grade_baccalaureate_style")]
		BaccalaureateStyle,
		[Description("grade_nces_style")]
		NCEAStyle
	}
}
