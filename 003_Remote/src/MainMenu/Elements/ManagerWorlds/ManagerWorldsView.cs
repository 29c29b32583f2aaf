/*
 * Shows the manager's world blocks, the manager's display name and a localized world count. The
 * controller passes in existing worlds through CreateWorldBlocks and answers AddWorldClicked by
 * calling AddNewWorldBlock. While that new block exists the add button is disabled, and it is
 * enabled again when the block raises OnSaved or OnDisposed. The count label is rewritten whenever
 * the panel reports a change in its block count, and is hidden at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using TMPro;
using UI.UIElements.Challenges;
using UI.UIElements.ManagerWorldBlock;
using Users.Interfaces;
using Remote.WebServices.Responses.DataModels;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace MainMenu.Elements.ManagerWorlds
{
	public class ManagerWorldsView : MonoBehaviour
	{
		[SerializeField] private Button addWorldButton;
		[SerializeField] private TextMeshProUGUI nbWorldField;
		[SerializeField] private Transform scrollContent;
		[SerializeField] private TextMeshProUGUI teacherNameField;
		[SerializeField] private ManagerWorldsPanel worldGroup;

		private IManager manager;
		/// <summary>
		/// The block being added; it is non-null only between AddNewWorldBlock and that block's
		/// save or dispose.
		/// </summary>
		private ManagerWorldBlockController newBlock;
		private ManagerWorldBlockController.Factory worldBlockFactory;

		public event EventHandler AddWorldClicked;

		[Inject]
		private void Construct(IManager manager, ManagerWorldBlockController.Factory worldBlockFactory)
		{
			this.worldBlockFactory = worldBlockFactory;
			this.manager = manager;
		}

		private void Start()
		{
			addWorldButton.onClick.AddListener(OnAddWorldClicked);
			worldGroup.NbBlockChanged += OnNbBlockChanged;

			teacherNameField.text = manager.DisplayName;
		}

		private void OnNbBlockChanged(object sender, int e)
		{
			 WriteNbWorld();
		}

		private void OnDestroy()
		{
			// Detaches from a block that is still being added when the view is destroyed.
			if (newBlock != null)
			{
				newBlock.OnSaved -= BlockCompleted;
				newBlock.OnDisposed -= BlockCompleted;
			}

			addWorldButton.onClick.RemoveListener(OnAddWorldClicked);
		}

		public void CreateWorldBlocks(IList<WorldEntity> worldEntities)
		{
			if (worldEntities.Count <= 0)
			{
				// With no worlds, no blocks are added and the panel is left as it is; only the
				// count label is refreshed.
				WriteNbWorld();

				return;
			}

			// Blocks are added in descending ID order, for example IDs 3, 7 and 5 are added as 7,
			// 5, 3, each with the first-sibling flag false.
			foreach (WorldEntity worldEntity in worldEntities.OrderByDescending(x=>x.ID))
			{
				worldGroup.Add(worldBlockFactory.Create(worldEntity), false);
			}

			worldGroup.gameObject.SetActive(true);

			WriteNbWorld();
		}

		public void AddNewWorldBlock(WorldEntity worldEntity, bool setAsFirstSibling = false)
		{
			newBlock = worldBlockFactory.Create(worldEntity);
			worldGroup.Add(newBlock, setAsFirstSibling);

			addWorldButton.interactable = false;

			// Either event ends the add flow; both go to BlockCompleted, which detaches both
			// handlers and clears newBlock.
			newBlock.OnSaved += BlockCompleted;
			newBlock.OnDisposed += BlockCompleted;
		}

		private void BlockCompleted(object sender, EventArgs e)
		{
			addWorldButton.interactable = true;

			newBlock.OnSaved -= BlockCompleted;
			newBlock.OnDisposed -= BlockCompleted;
			newBlock = null;
		}

		private void WriteNbWorld()
		{
			if (worldGroup.NbWorldBlock == 0)
			{
				nbWorldField.gameObject.SetActive(false);
				return;
			}

			nbWorldField.gameObject.SetActive(true);
			// The localized format receives the count and a plural suffix: a count of 1 gives an
			// empty suffix, and 2 gives "s".
			nbWorldField.text = string.Format(LocalizationManager.GetTranslation("nb_worlds_created"),
				worldGroup.NbWorldBlock,
				worldGroup.NbWorldBlock != 1 ? "s" : "");
		}

		private void OnAddWorldClicked()
		{
			AddWorldClicked?.Invoke(this, EventArgs.Empty);
		}


		public class Factory : PlaceholderFactory < IManager, ManagerWorldsView >
		{
		}
	}
}
