// Stand-in for the Lean Localization package: the current language's phrases, and the behaviour that asks for its phrase when enabled.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanTranslation
    {
        public string Text;
    }

    public static class LeanLocalization
    {
        static readonly Dictionary<string, LeanTranslation> translations = new Dictionary<string, LeanTranslation>();

        public static LeanTranslation GetTranslation(string name)
        {
            LeanTranslation translation;
            return name != null && translations.TryGetValue(name, out translation) ? translation : null;
        }

        public static string GetTranslationText(string name)
        {
            LeanTranslation translation = GetTranslation(name);
            return translation != null ? translation.Text : null;
        }

        // Gives a phrase its text in the current language; null takes it away.
        public static void SetTranslation(string name, string text)
        {
            translations[name] = text == null ? null : new LeanTranslation { Text = text };
        }
    }

    public abstract class LeanLocalizedBehaviour : MonoBehaviour
    {
        public string PhraseName;

        public abstract void UpdateTranslation(LeanTranslation translation);

        protected virtual void OnEnable()
        {
            UpdateTranslation(LeanLocalization.GetTranslation(PhraseName));
        }
    }
}
