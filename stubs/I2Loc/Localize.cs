// Localization stand-in (replaces I2 Localization): Localize writes its term's translation into the text on its GameObject; parameters; language source.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField]
        private string mTerm;

        public string Term
        {
            get => mTerm;
            set
            {
                mTerm = value;
                OnLocalize();
            }
        }

        private void OnEnable()
        {
            OnLocalize();
        }

        internal void OnLocalize()
        {
            var translation = string.IsNullOrEmpty(mTerm) ? null : LocalizationManager.GetTranslation(mTerm);
            if (translation == null)
            {
                return;
            }
            foreach (var manager in GetComponents<LocalizationParamsManager>())
            {
                translation = manager.Apply(translation);
            }
            // Only TextMeshProUGUI and UI Text receive the translation here, while I2's Localize
            // also drives other targets such as TextMesh and sprites.
            var tmp = GetComponent<TextMeshProUGUI>();
            if (tmp != null)
            {
                tmp.text = translation;
            }
            else if (GetComponent<Text>() is Text label && label != null)
            {
                label.text = translation;
            }
        }
    }

    public class LocalizationParamsManager : MonoBehaviour
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public void SetParameterValue(string Param, string Value, bool localize = true)
        {
            parameters[Param] = Value;
            if (localize)
            {
                foreach (var target in GetComponents<Localize>())
                {
                    target.OnLocalize();
                }
            }
        }

        internal string Apply(string text)
        {
            foreach (var pair in parameters)
            {
                text = text.Replace("{[" + pair.Key + "]}", pair.Value);
            }
            return text;
        }
    }

    /// <summary>
    /// Empty in this stub; I2's LanguageSource holds the language and term data that translations
    /// are read from.
    /// </summary>
    public class LanguageSource : MonoBehaviour
    {
    }
}
