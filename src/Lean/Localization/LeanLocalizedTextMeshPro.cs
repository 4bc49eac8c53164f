using UnityEngine;
using TMPro;

namespace Lean.Localization
{
	// This component will update it's text using the specified translation (will be found automatically if missing)
	[ExecuteInEditMode]
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class LeanLocalizedTextMeshPro : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this text will be used")]
		public string FallbackText;
		
		// This gets called on translation event
		public override void UpdateTranslation(LeanTranslation translation)
		{
			// Get attached text component
			var text = GetComponent<TextMeshProUGUI>();

			// Update text
			if (translation != null)
			{
				text.text = translation.Text;
			}
			else
			{
				text.text = FallbackText;
			}
		}

		// This gets called when the object is spawned
		protected virtual void Awake()
		{
			if (string.IsNullOrEmpty(FallbackText)) 
			{
				var text = GetComponent<TextMeshProUGUI>();
				FallbackText = text.text;
			}
		}
	}
}
