/*
 * Shows a collapsible row of subworld buttons for jumping between subworlds. Start records the
 * collapsed background width, builds one button per subworld through the injected factory, and
 * hooks the open button. Open tweens the background wider, then reveals the buttons; Close tweens
 * it back and hides them. Switching subworld moves the selection to the active subworld's button
 * and collapses the row. The button width used for sizing is measured one fixed update after the
 * buttons are built.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Utils;
using Worlds.Interfaces;
using System;
using Utils.Timer;

namespace PlayMode.IslandJumper
{
    public class IslandJumper : MonoBehaviour
    {
        /// <summary>
        /// With more subworlds than this, the open background is sized for this many buttons and
        /// the scrollbar is shown. For example, 8 subworlds open to 5 * btnWidth.
        /// </summary>
        private const int MAX_ISLAND_SHOWN = 5;
        [SerializeField] private Transform btnContainer;
        [SerializeField] private CanvasGroup scrollBarCanvas;
        [SerializeField] private Button openBtn;
        [SerializeField] private RectTransform background;
        [SerializeField] private Button arrowBtn;
        [SerializeField] private Transform arrowContainer;

        private IslandJumperBtn.Factory btnFactory;
        private readonly List<IslandJumperBtn> btnList = new List<IslandJumperBtn>();
        /// <summary>
        /// Scaled width of one button. It stays 0 until the timer callback in BuildButtons has run.
        /// </summary>
        private float btnWidth;
        private float initialBackgroundWidth;
        private bool isMaxIsland;
        private ITimer timer;

        private IWorld world;


        [Inject]
        private void Construct(
            IWorld world,
            IslandJumperBtn.Factory btnFactory,
            ITimer timer)
        {
            this.world = world;
            world.SwitchSubworldEvent += OnSwitchSubworld;
            this.btnFactory = btnFactory;
            this.timer = timer;
            scrollBarCanvas.alpha = 0;
        }

        private void OnSwitchSubworld (object sender, EventArgs e)
        {
            foreach (var btn in btnList)
            {
                btn.IsSelected = false;
            }
            // The button whose subworld ID matches the active subworld becomes the only selected
            // one. Find expects such a button to exist.
            btnList.Find(x => x.Subworld.ID == world.ActiveSubWorld.ID).IsSelected = true;
            Close();
        }

        private void Start()
        {
            // Captured before any Open, so Close can tween back to the collapsed size.
            initialBackgroundWidth = background.sizeDelta.x;
            BuildButtons(world.SubWorlds.Cast<ISubworldButtonModel>().ToList());
            openBtn.onClick.AddListener(Open);
        }

        private void Open()
        {
            // Added here and removed in Close, so the arrow only closes while the row is open and
            // the listener does not stack across opens.
            arrowBtn.onClick.AddListener(Close);
            openBtn.gameObject.SetActive(false);
            arrowContainer.DORotate(new Vector3(0,0,270), 0.3f);
            // For example, 3 subworlds give 3 * btnWidth, and 7 are capped at 5 * btnWidth.
            int nbIsland = isMaxIsland ? MAX_ISLAND_SHOWN : btnList.Count;
            // The scrollbar and buttons appear only in OnComplete, after the 0.4 s widening tween
            // has finished.
            background.DOSizeDelta(new Vector2(nbIsland * btnWidth, background.sizeDelta.y), 0.4f).OnComplete(() =>
            {
                if(isMaxIsland)
                {
                    scrollBarCanvas.alpha = 1;
                }
                OpenAllButtons(true);
                
            });
        }

        private void Close()
        {
            if (isMaxIsland)
            {
                scrollBarCanvas.alpha = 0;
            }
            arrowBtn.onClick.RemoveListener(Close);
            openBtn.gameObject.SetActive(true);
            arrowContainer.DORotate(new Vector3(0, 0, 90), 0.15f);
            background.DOSizeDelta(new Vector2(initialBackgroundWidth, background.sizeDelta.y), 0.25f);
            // Buttons are hidden at once, while the 0.25 s shrink tween is still running.
            OpenAllButtons(false);
        }

        private void OpenAllButtons(bool isOpen)
        {
            foreach (var btn in btnList) btn.IsOpen = isOpen;
        }

        private void BuildButtons(IList<ISubworldButtonModel> subworlds)
        {
            btnList.Clear();
            // With zero or one subworld there is nowhere to jump, so the whole jumper is hidden
            // and btnList stays empty.
            if(subworlds.Count <= 1)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            isMaxIsland = subworlds.Count > MAX_ISLAND_SHOWN;

            for (int i = 0; i < subworlds.Count; i++)
            {
                // Only the final subworld's button is created with last set to true.
                bool last = i == subworlds.Count-1;
                var btn = btnFactory.Create(subworlds[i], last);
                btn.IsSelected = subworlds[i].ID == world.ActiveSubWorld.ID;
                btn.IsOpen = false;
                btnList.Add(btn);
                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position.
                btn.transform.SetParent(btnContainer, false);
            }

            // The width is read one fixed update later, after the buttons are parented. It is
            // scaled, so a 100-wide button at scale 0.8 gives 80.
            timer.WaitForFixedUpdate().Then(() =>
            {
                var rectTransform = btnList[0].GetComponent<RectTransform>();
                btnWidth = rectTransform.sizeDelta.x * rectTransform.transform.localScale.x;
            });
        }
    }
}
