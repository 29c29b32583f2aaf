namespace SceneChange
{
	/// <summary>
	/// Manager and Classroom are aliases equal to WorldEditor and PlayMode, not scenes of their
	/// own.
	/// </summary>
	public enum GameScene
	{
		LoginScreen,
		MainMenu,
		WorldEditor,
		PlayMode,
		// a manager opens their own world in the editor, a world of the classroom in play mode
		Manager = WorldEditor,
		Classroom = PlayMode
	}
}
