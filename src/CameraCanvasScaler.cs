using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CanvasScaler that sizes the canvas from the camera viewport instead of the full screen.
/// </summary>
public class CameraCanvasScaler : CanvasScaler
{
    private Canvas m_CameraCanvas;

    protected override void OnEnable ()
    {
        // Assigned before base.OnEnable, because the base class runs the scaling there.
        m_CameraCanvas = GetComponent<Canvas> ();
        base.OnEnable ();
    }

    public const float kLogBase = 2;

    protected override void HandleScaleWithScreenSize ()
    {
        Vector2 screenSize = new Vector2 ( Screen.width, Screen.height );

        if ( m_CameraCanvas.renderMode == RenderMode.ScreenSpaceCamera && m_CameraCanvas.worldCamera != null )
        {
            // The viewport rect is normalized. For example, width 0.5 on a 1080-pixel screen
            // scales against 540.
            screenSize.x *= m_CameraCanvas.worldCamera.rect.width;
            screenSize.y *= m_CameraCanvas.worldCamera.rect.height;
        }

        float scaleFactor = 0;
        switch ( m_ScreenMatchMode )
        {
            case ScreenMatchMode.MatchWidthOrHeight:
                {
                    // We take the log of the relative width and height before taking the average.
                    // Then we transform it back in the original space.
                    // the reason to transform in and out of logarithmic space is to have better behavior.
                    // If one axis has twice resolution and the other has half, it should even out if widthOrHeight value is at 0.5.
                    // In normal space the average would be (0.5 + 2) / 2 = 1.25
                    // In logarithmic space the average is (-1 + 1) / 2 = 0
                    float logWidth = Mathf.Log ( screenSize.x / m_ReferenceResolution.x, kLogBase );
                    float logHeight = Mathf.Log ( screenSize.y / m_ReferenceResolution.y, kLogBase );
                    // For example, a 1440x1280 screen against a 720x1280 reference gives log
                    // values 1 and 0. With a match of 0.5 the average is 0.5, so the scale is
                    // 2^0.5, about 1.41.
                    float logWeightedAverage = Mathf.Lerp ( logWidth, logHeight, m_MatchWidthOrHeight );
                    scaleFactor = Mathf.Pow ( kLogBase, logWeightedAverage );
                    break;
                }
            case ScreenMatchMode.Expand:
                {
                    // Min keeps the whole reference area inside the screen.
                    scaleFactor = Mathf.Min ( screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y );
                    break;
                }
            case ScreenMatchMode.Shrink:
                {
                    // Max fills the screen, cropping along the other axis.
                    scaleFactor = Mathf.Max ( screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y );
                    break;
                }
        }

        SetScaleFactor ( scaleFactor );
        SetReferencePixelsPerUnit ( m_ReferencePixelsPerUnit );
    }
}
