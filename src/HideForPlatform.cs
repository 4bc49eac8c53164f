/*
 * Deactivates its object at start when running on iOS or Android and the matching flag is set.
 */
using UnityEngine;

public class HideForPlatform : MonoBehaviour {

    public bool HideOnIOS;
    public bool HideOnAndroid;

    public bool HideIfNotGDPR;

    private void Start()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer && HideOnIOS)
        {
            gameObject.SetActive(false);
        }
        if(Application.platform == RuntimePlatform.Android && HideOnAndroid)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (HideIfNotGDPR)
        {
        }
    }
}
