/*
 * Demo save-text-entry command that saves nothing and returns an already resolved promise. Its
 * factory ignores the TextEntry argument and builds the command through the DI container.
 */
using Commands.PromiseCommands.Interfaces;
using RSG;
using Utils;
using WorldEditing.Commands;
using Zenject;
using Remote.WebServices.Responses.DataModels;

namespace Demo.Command
{
	public class DemoSaveTextEntryCommand : ISaveTextEntryCommand
	{
		public IPromise Execute()
		{
			return PromiseUtil.Resolve();
		}

		public class ConcreteFactory : IFactory<TextEntry, DemoSaveTextEntryCommand>
		{
			private readonly DiContainer container;

			public ConcreteFactory(DiContainer container)
			{
				this.container = container;
			}

			/// <summary>
			/// param1 is unused because the command holds no entry.
			/// </summary>
			public DemoSaveTextEntryCommand Create(TextEntry param1)
			{
				return container.Instantiate<DemoSaveTextEntryCommand>();
			}
		}
	}
}
