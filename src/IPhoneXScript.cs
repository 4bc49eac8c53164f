/*
 * On screens taller than 1:2 (aspect below 0.5, e.g. 1125x2436 ≈ 0.46), enlarges the orthographic
 * view by 1.214 and scales the listed canvas content to canvasScale.
 */
using UnityEngine;

public class IPhoneXScript : MonoBehaviour
{
	public RectTransform[] canvasContent;
	public float canvasScale = 0.9f;
    void Start()
    {
        var camera = GetComponent<Camera>();
        if(GetComponent<Camera>().aspect < 0.5f)
        {
             camera.orthographicSize = camera.orthographicSize * 1.214f;
			 for(int i = 0 ; i < canvasContent.Length ; i++)
			 {
				 canvasContent[i].localScale = Vector3.one * canvasScale;
			 }
        }
    }
}
