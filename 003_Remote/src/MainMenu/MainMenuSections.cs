namespace MainMenu
{
	/// <summary>
	/// Available sections of the main menu app.
	/// </summary>
	public enum MainMenuSections
	{
		/// <summary>
		/// Default numbering runs from Home 0 to Portfolio 6.
		/// </summary>
		Home,
		MyAvatar,
		MyClassroom,
		MyChallenges,
		ChallengeInfos,
		ClassmateChallenge,
		Portfolio // This is the Student Work
	}
}
