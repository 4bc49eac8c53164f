/*
 * One inventory cell for one skin. A locked skin shows a tinted icon and the level that unlocks
 * it. An unlocked skin is dimmed, and the equipped skin is fully highlighted. Clicking equips an
 * unlocked skin or opens the help popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSlot : MonoBehaviour
{
    public SkinParameter.Skin skin;
    public Image icon;
    public Text Level;
    public Color LockedIconColor;
    public Image BackgroundIcon;
	Color _startColorBackground;

	private void Start()
    {
		// The background color is captured before the first Refresh, so locked slots can return to
		// it later.
		_startColorBackground = BackgroundIcon.color;
		Refresh();
    }

    public void Refresh()
    {
        if (!skin.unlocked)
        {
            icon.color = LockedIconColor ;
            icon.sprite = skin.icon;
            // Example: the third skin in the list shows level 3; once {X} is replaced, later
            // refreshes leave the text unchanged.
            Level.text = Level.text.Replace("{X}", GetLevel().ToString());
            BackgroundIcon.color = _startColorBackground;
        }
        else
        {
            icon.color = Color.white;
            icon.sprite = skin.icon;
            Level.gameObject.SetActive(false);
            // An unlocked skin that is not equipped gets white at alpha 100/255, about 0.39.
            BackgroundIcon.color = new Color(1, 1, 1, 100f / 255f);
        }

        // Checked last, so the equipped skin's opaque white overrides either branch.
        if (skin.id == InventoryManager.instance.GetCurrentSkin().id)
        {
            BackgroundIcon.color = new Color(1, 1, 1, 1);
        }
    }

    public void UseSkin()
    {
        if (skin.unlocked)
        {
            InventoryManager.instance.UseSkin(skin.id);
        }else
        {
            InventoryManager.instance.SkinHelp(skin);
        }
    }

    int GetLevel()
    {
        int index = InventoryManager.instance.GetSkinList().IndexOf(skin);
        return index + 1;
    }

}
