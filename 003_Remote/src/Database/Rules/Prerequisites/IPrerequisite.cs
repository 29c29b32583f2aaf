namespace Database.Rules.Prerequisites
{
	/// <summary>
	/// Base Interface for a Challenge Prerequisites
	/// </summary>
	public interface IPrerequisite
	{
		/// <summary>
		/// Returns ValidationResult.None when satisfied, otherwise the reason it failed.
		/// </summary>
		ValidationResult Validate();
	}
}
