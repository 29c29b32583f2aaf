/*
 * Runs the injected quit command when the pointer clicks this object; Zenject must call Construct
 * first, or the click throws.
 */
using Commands;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace SceneChange
{
	public class QuitButton : MonoBehaviour, IPointerClickHandler
	{
		private QuitGameCommand quitCommand;

		[Inject]
		public void Construct(QuitGameCommand quitCommand)
		{
			this.quitCommand = quitCommand;
		}
		
		public void OnPointerClick(PointerEventData eventData)
		{
			quitCommand.Execute();
		}
	}
}
