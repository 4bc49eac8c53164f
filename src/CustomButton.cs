/*
 * Gives a UI button a pressed look by moving its rect between two anchored positions. Press sinks
 * it to downPosition unless the button is non-interactable, and release lifts it back to
 * upPosition. Disabling the component also runs the release, so the button is back at upPosition
 * whenever it is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CustomButton : MonoBehaviour
{
    [Serializable]
    public class EditorReferences
    {
        public Button button;
        public RectTransform buttonTransform;

        public Vector2 upPosition = new Vector2(0, 16);
        public Vector2 downPosition = new Vector2(0, 9);

    }
	[SerializeField]
    public EditorReferences references = new EditorReferences();

    void OnDisable()
    {
        CALLBACK_BUTTON_ReleasePress();
    }

    public void CALLBACK_BUTTON_Press()
    {
        if(references.button.interactable == false)
        {
            return;
        }
		references.buttonTransform.anchoredPosition = references.downPosition;
    }

    public void CALLBACK_BUTTON_ReleasePress()
    {
        references.buttonTransform.GetComponent<RectTransform>().anchoredPosition = references.upPosition;
    }
}
