/*
 * Popup whose sprite renderer Set fills with a skin's icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicUnlockPopUp : MonoBehaviour
{

    public SpriteRenderer IconRenderer;

  
    public void Set(SkinParameter.Skin skin)
    {
        IconRenderer.sprite = skin.icon;   
    }

}
