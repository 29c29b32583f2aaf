using System;
using UI.UIElements.ManagerWorldBlock;
using UnityEngine;
using UnityEngine.UI;
using Utils.Timer;
using Zenject;

namespace UI.UIElements.Challenges
{
	/// <summary>
	/// Hosts challenge blocks under this transform. Children present before the first Add(block,
	/// bool) call are counted as fixed leading elements, and new blocks are placed after them.
	/// </summary>
	public class ChallengeGroup : MonoBehaviour
	{
		#region Unity Inspector Fields
		[Tooltip("The base layout for the challenge groups (usu. the scroll rect's content)")]
		[SerializeField]
		private RectTransform contentLayoutRoot;

		[Tooltip("The panel that shows up when the group is empty")]
		[SerializeField]
		private GameObject emptyBlock;
		#endregion Unity Inspector Fields

		public event EventHandler GroupHiddenEvent;
		public event EventHandler GroupShownEvent;

		#region Private DI Methods

		[Inject]
		private void Construct(ITimer timer)
		{
			this.timer = timer;
		}

		#endregion Private DI Methods

		#region Unity Lifecycle Methods

		private void OnEnable()
		{
			GroupShownEvent?.Invoke(this, EventArgs.Empty);
		}

		private void OnDisable()
		{
			GroupHiddenEvent?.Invoke(this, EventArgs.Empty);
		}

		#endregion Unity Lifecycle Methods

		#region Public API

		/// <summary>
		/// Records the child count only once, so blocks added later are never counted as base
		/// elements. Only Add(block, bool) calls this, so the other overload uses an offset of 0
		/// until it has run.
		/// </summary>
		private void GetBaseElementsCount()
		{
			if (!gotBaseElements)
			{
				baseElements = transform.childCount;
			}

			gotBaseElements = true;
		}

		/// <summary>
		/// Adds the specified challenge block at the end of the group
		/// </summary>
		/// <param name="block"></param>
		/// <param name="setAsFirstSibling">True if this block should be forced into index zero.</param>
		public void Add(IWorldBlock block, bool setAsFirstSibling = false)
		{
			GetBaseElementsCount();
			// Index 0 is still offset by the base elements in the other overload, so "first" means
			// directly after them. With 2 base children, the block lands at index 2.
			Add(block, setAsFirstSibling ? 0 : transform.childCount);
		}

		/// <summary>
		/// Add a challenge block using the specified sibling index.
		/// If the index is greater or equal than the element count, it will be placed at the end of the group.
		/// </summary>
		/// <param name="block"></param>
		/// <param name="siblingIndex"></param>
		/// <param name="ignoreBase">Whether the sibling index should ignore the base elements offset</param>
		public void Add(IWorldBlock block, int siblingIndex, bool ignoreBase = false)
		{
			if (!ignoreBase)
			{
				// For example, with 2 base elements a requested index of 1 becomes sibling index
				// 3.
				siblingIndex += baseElements;
			}

			var newSiblingsCount = transform.childCount;
			block.Transform.SetParent(transform, false);
			// The count is taken before reparenting, so any index past the end places the block
			// last instead of passing an out-of-range index.
			block.Transform.SetSiblingIndex(siblingIndex > newSiblingsCount ? newSiblingsCount : siblingIndex);
			block.OnDisplayUpdated += OnChallengeBlockDisplayChanged;
			emptyBlock.SetActive(false);
			UpdateLayout();
		}
		#endregion Public API

		#region Private Methods
		private void OnChallengeBlockDisplayChanged(object sender, EventArgs e)
		{
			UpdateLayout();
		}

		private void UpdateLayout()
		{
			LayoutRebuilder.ForceRebuildLayoutImmediate(contentLayoutRoot);
			// The layout is rebuilt now and again at end of frame, so changes made later in the
			// same frame are also reflected.
			timer.WaitForEndOfFrame().Then(() =>
			{
				LayoutRebuilder.ForceRebuildLayoutImmediate(contentLayoutRoot);
			});
		}
		#endregion Private Methods

		#region Fields

		private int baseElements;
		private bool gotBaseElements;
		private ITimer timer;
		#endregion Fields
	}
}
