/*
 * Receives the injected list of console command components and exposes it as a public field for
 * other code to read.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace DebugSpecific
{
	public class ConsoleCommandReceiver : MonoBehaviour
	{
		public List<IConsoleCommand> ConsoleCommands;

		[Inject]
		public void Construct(List<IConsoleCommand> consoleCommands)
		{
			ConsoleCommands = consoleCommands;
		}
	}
}
