/*
 * Fills a list of trigger blocks when injected. It collects decoration objects and then NPCs that
 * have at least one bark trigger result. It removes the content's first child. It adds an intro
 * block if the south-west passage exists and an outro block if the north-east passage exists. Last
 * comes one block per collected object, decorations first, each built by its factory and parented
 * under ContentTransform.
 */
using System;
using System.Linq;
using SceneObjectManagement;
using UnityEngine;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using Zenject;

namespace WorldEditing.UIElements.AllTriggersPanel
{
	public class AllTriggersPanel : MonoBehaviour
	{
		public class Factory : PlaceholderFactory<AllTriggersPanel>
		{
			public Factory()
			{
			}
		}


		public Transform ContentTransform;


		[Inject]
		public void Construct(ISceneObjectManager sceneObjectManager, IntroTriggerBlock.Factory introBlockFactory,
			OutroTriggerBlock.Factory outroBlockFactory, WorldObjectTriggerBlock.Factory worldObjectTriggerBlockFactory,
			PassageManager passageManager)
		{
			var decorationObjects = sceneObjectManager.DecorationObjects.Values
				.Where(x =>
					x.GetTriggerResultData(y => y.ResultType == TriggerSystem.ResultType.BarkResult).Count > 0)
				.Select(x => x as IWorldObject).ToList();

			var npcObjects = sceneObjectManager.NPCs.Values
				.Where(x => x.GetTriggerResultData(y => y.ResultType == TriggerSystem.ResultType.BarkResult).Count > 0)
				.Select(x => x as IWorldObject).ToList();
			
			var allObjectsWithBarks = decorationObjects.Concat(npcObjects).ToList();
			
			// Unity's Destroy is deferred to the end of the frame, so the old child is still
			// present while new blocks are appended. GetChild(0) throws if the content has no
			// children.
			Destroy(ContentTransform.GetChild(0).gameObject);
			if (passageManager.PassageSW != null)
				introBlockFactory.Create().transform.SetParent(ContentTransform, false);

			if (passageManager.PassageNE != null)
				outroBlockFactory.Create().transform.SetParent(ContentTransform, false);


			if (allObjectsWithBarks.Count <= 0)
				return;

			foreach (var obj in allObjectsWithBarks)
				worldObjectTriggerBlockFactory.Create(obj).transform.SetParent(ContentTransform, false);
		}
	}
}
