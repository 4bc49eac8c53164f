/*
 * Static UI helpers: a test for whether a screen point hits any UI raycast target, letterboxing of
 * cameras to a target aspect ratio, and countdown text formatting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class UIUtils
{
    /// <summary>
    /// Raycasts through every raycaster of EventSystem.current at the point's x and y, ignoring z,
    /// and any hit counts as over UI; an active EventSystem is required.
    /// </summary>
    public static bool IsPointerOverUIObject(Vector3 mousePosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(mousePosition.x, mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public static void ForceRatio(Camera[] cameras, float width, float height)
    {
        float targetRatio = width / height;

        // determine the game window's current aspect ratio
        float windowaspect = (float)Screen.width / Screen.height;

        // Windows at least as wide as the target ratio keep their current camera rects.
        if (windowaspect >= targetRatio)
        {
            return;
        }

        // current viewport height should be scaled by this amount
        float scaleheight = windowaspect / targetRatio;

        // if scaled height is less than current height, add letterbox
        if (scaleheight < 1.0f)
        {
            // Starts from the first camera's rect, so the array must not be empty, and gives the
            // same rect to every camera.
            Rect rect = cameras[0].rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            foreach (Camera c in cameras)
            {
                c.rect = rect;
            }
        }
        else // add pillarbox
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = cameras[0].rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            foreach (Camera c in cameras)
            {
                c.rect = rect;
            }
        }
    }


    /// <summary>
    /// Formats seconds as minutes and seconds, for example 125.7 gives "2 : 05" and 9.5 gives "09",
    /// while anything under one second gives an empty string.
    /// </summary>
    public static string GetCountDownText(float time)
    {
        string str = string.Empty;
        float minutes = Mathf.Floor(time / 60f), seconds = Mathf.Floor(time % 60f);
        if (seconds > 59)
        {
            seconds = 59;
        }

        if (minutes > 0)
        {

            str = minutes + " : " + seconds;
            if (seconds < 10)
            {
                str = minutes + " : " + "0" + seconds;
            }
        }
        else
        {
            if (seconds == 0)
            {
                str = string.Empty;
            }
            else if (seconds < 10)
            {
                str = "0" + seconds;
            }
            else
            {
                str = seconds.ToString();
            }
        }
        return str;


    }


}
