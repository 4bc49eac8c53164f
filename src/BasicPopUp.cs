using UnityEngine;
using UnityEngine.UI;

public class BasicPopUp : MonoBehaviour
{

    public Image iconRenderer;

    public Button closeButton;

    /// <summary>
    /// Each call replaces the close listener, so that one close runs one hide.
    /// </summary>
    public void Set(SkinParameter.Skin skin, bool unlock)
    {
        iconRenderer.sprite = skin.icon;
        closeButton.onClick.RemoveAllListeners();

        // The unlock flag decides which InventoryManager hide method the close button calls.
        if (unlock)
        {
            closeButton.onClick.AddListener(InventoryManager.instance.HideUnlockPopUp);
        }
        else
        {
            closeButton.onClick.AddListener(InventoryManager.instance.HideHelpPopUp);
        }
    }

}
