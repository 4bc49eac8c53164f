/*
 * Counts the touches that began within the last second each frame and draws that count as a label
 * near the top of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapPerSecDisplay : MonoBehaviour
{
    public float tapsPerSecond;
    /// <summary>
    /// Level-relative start times of the touches still inside the one-second window.
    /// </summary>
    List<float> taps = new List<float>();

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    taps.Add(Time.timeSinceLevelLoad);
                }
            }
        }

        // Walks backward so that removing an entry does not skip the next one.
        for (int i = taps.Count - 1; i >= 0; i--)
        {
            // A tap exactly one second old is dropped: at time 5.0 a tap at 4.0 goes, and one at
            // 4.01 stays.
            if (taps[i] <= (Time.timeSinceLevelLoad - 1))
            {
                taps.Remove(taps[i]);
            }
        }

        // The rate is the raw count over the last second, so it only moves in whole steps.
        tapsPerSecond = taps.Count;
    }

    private void OnGUI()
    {
        var screenWidth = Screen.width;
        var screenHeight = Screen.height;

        var style = new GUIStyle();
        // Integer division sizes the label: on a 1080-pixel-tall screen the rect is 21 pixels high
        // while the font is 54.
        var rect = new Rect(0, 100, screenWidth, screenHeight * 2 / 100);

        style.alignment = TextAnchor.UpperCenter;
        style.fontSize = screenHeight * 5 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);

        var text = string.Format("TPS {0:0.0})", tapsPerSecond);

        GUI.Label(rect, text, style);
    }
}
