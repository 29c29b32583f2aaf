using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace SceneChange
{
	/// <summary>
	/// Clicking this loads SceneId through the injected manager. Zenject must inject it first.
	/// </summary>
	public class ChangeSceneButton : MonoBehaviour, IPointerClickHandler
	{
		//Set to the scene you want Change Scene buttons to load
		[SerializeField] public GameScene SceneId;
		private SceneChangeManager sceneChangeManager = null;
	
		[Inject]
		public void Construct(SceneChangeManager manager)
		{
			this.sceneChangeManager = manager;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			sceneChangeManager.ChangeScene(SceneId, true);
		}
	}
}
