namespace Commands
{
	/// <summary>
	/// Basic interface for implementing simple commands.
	/// </summary>
	public interface ICommand
	{
		/// <summary>
		/// Runs with no result; ICommand&lt;T&gt; is the form that returns a value.
		/// </summary>
		void Execute();
	}
}
