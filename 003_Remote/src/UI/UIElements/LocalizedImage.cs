/*
 * Shows either a French or an English sprite on an image according to the LanguageManager. It sets
 * the sprite on Start and again on every language change event.
 */
using App;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements
{
    public class LocalizedImage : MonoBehaviour
    {
        [SerializeField]
        private Sprite frSprite;

        [SerializeField]
        private Sprite enSprite;

        [SerializeField]
        private Image image;

        private LanguageManager langManager;

        [Inject]
        private void Construct(LanguageManager langManager)
        {
            this.langManager = langManager;
            // Subscribed at injection and removed in OnDestroy, so the manager stops calling into
            // a destroyed image.
            this.langManager.LanguageChangeEvent += OnLangChange;
        }

        private void Start()
        {
            AssignSprite();
        }

        private void OnDestroy()
        {
            langManager.LanguageChangeEvent -= OnLangChange;
        }

        private void OnLangChange(object sender, string e)
        {
            AssignSprite();
        }

        private void AssignSprite()
        {
            // Any language name other than exactly Français falls back to the English sprite.
            image.sprite = langManager.Language == "Français" ? frSprite : enSprite;
        }
    }
}
