/*
 * A color swatch button: the Zenject factory supplies the color, which tints its Image and is sent
 * in ColorArgs through ButtonClicked on each click.
 */
using System;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace PlayerCreation.UI
{
    public class ChangeComponentColorButton : MonoBehaviour
    {
        public class Factory : PlaceholderFactory<Color32, ChangeComponentColorButton> { }

        public event EventHandler<ColorArgs<Color32>> ButtonClicked;

        private Color32 color;

        [Inject]
        public void Construct(Color32 color)
        {
            gameObject.GetComponent<Image>().color = color;
            this.color = color;
            gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            OnClickEvent(new ColorArgs<Color32>(color));
        }

        /// <summary>
        /// Virtual, so a subclass can override how a click is raised.
        /// </summary>
        public virtual void OnClickEvent(ColorArgs<Color32> e)
        {
            ButtonClicked?.Invoke(this, e);
        }
    }
}
