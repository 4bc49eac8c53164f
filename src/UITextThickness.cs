/*
 * Each frame, in play and edit mode, copies target's text into the Text on this object so both
 * show the same string.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UITextThickness : MonoBehaviour
{
    private Text src;
    public Text target;

    private void Awake ()
    {
        src = GetComponent<Text> ();
    }

    // Update is called once per frame
    private void Update ()
    {
        if ( target == null )
        {
            return;
        }
        src.text = target.text;
    }
}
