/*
 * If a legacy first-launch key exists, stores a launch count of 2 and deletes that key.
 */
using UnityEngine;

public class Migration : MonoBehaviour{
    void Awake()
    {
        if (PlayerPrefs.HasKey("first_launch")){
            PlayerPrefs.SetInt("VoodooSauce_AppLaunchCount", 2);
            PlayerPrefs.DeleteKey("first_launch");
        }
    }
}
