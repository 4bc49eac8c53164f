/*
 * Toggles a settings menu with DOTween animations. TriggerMenu flips _isOpened between deploying
 * and hiding. Deploying shows the content, rotates the icon and fades the images in. Hiding
 * reverses the fades, and only after the 0.5 s fade does it deactivate the content through a
 * delayed invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Menu : MonoBehaviour
{

    public Image[] Icons;
    public Image[] Backgrounds;

    public GameObject SettingContent;
    public GameObject SettingIcon;

    private bool _isOpened;

    // Use this for initialization
    void Start()
    {
        SettingContent.SetActive(false);

        foreach (Image icon in Icons)
        {
            // A zero duration hides the icons instantly, while the backgrounds fade over half a
            // second.
            icon.DOFade(0.0f, 0.0f);
        }

        foreach (Image background in Backgrounds)
        {
            background.DOFade(0.0f, 0.5f);
        }
    }

    public void TriggerMenu()
    {
        if (_isOpened)
            HideMenu();
        else
            DeployMenu();
    }

    private void DeployMenu()
    {
        // Cancels any hide still pending from a recent close, so reopening within 0.5 s is not
        // undone when that invoke fires.
        CancelInvoke("DelayedHide");
        SettingContent.SetActive(true);
        SettingIcon.transform.DORotate(new Vector3(0f, 0f, -90.0f), 0.25f);

        foreach (Image icon in Icons)
        {
            icon.DOFade(1.0f, 0.5f);
        }

        foreach (Image background in Backgrounds)
        {
            background.DOFade(0.196f, 0.5f);
        }

        _isOpened = true;
    }

    private void HideMenu()
    {
        SettingIcon.transform.DORotate(new Vector3(0f, 0f, 0f), 0.25f);

        foreach (Image icon in Icons)
        {
            icon.DOFade(0.0f, 0.5f);
        }

        foreach (Image background in Backgrounds)
        {
            background.DOFade(0.0f, 0.5f);
        }

        // The content is deactivated only after the 0.5 s fades finish, so the fade-out stays
        // visible.
        Invoke("DelayedHide", 0.5f);
        _isOpened = false;
    }

    private void DelayedHide()
    {
        SettingContent.SetActive(false);
    }

}
