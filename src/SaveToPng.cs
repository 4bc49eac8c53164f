/*
 * Renders an icon PNG for every skin in the inventory list. ProcessAllIcons places each skin's
 * prefab under SkinContainer in place of the previous one. TakePicture draws the main camera into
 * a 500 by 500 render texture, which DumpRenderTexture reads back and writes out under the skin
 * id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.IO;

public class SaveToPng : MonoBehaviour
{
    public Transform SkinContainer;
    private GameObject _currentPrefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ProcessAllIcons(){

        List<SkinParameter.Skin> skins = InventoryManager.instance.GetSkinList();
        
        foreach (SkinParameter.Skin skin in skins ) {
            // Only one skin model sits in the container at a time, and the last one stays after
            // the loop.
            if (_currentPrefab != null){
                DestroyImmediate(_currentPrefab);
            }
            _currentPrefab = Instantiate(skin.skinGo, SkinContainer);
            TakePicture(skin.id);
            GL.Clear(true, true, new Color(0,0,0,0));
        }
    }

    public void TakePicture(string name){
        RenderTexture rt = new RenderTexture(500, 500, 1000);
        Camera.main.targetTexture = rt;
        Camera.main.Render();
        Camera.main.targetTexture = null;
        // The relative path resolves against the working directory, and the folder must already
        // exist or the write throws.
        DumpRenderTexture(rt,@"./Assets/Sprites/SkinIcons/Generated/" + name + @".png");
        DestroyImmediate(rt);
    }

    public static void DumpRenderTexture(RenderTexture rt, string pngOutPath)
    {
        // ReadPixels reads from whichever texture is active, so the caller's active texture is
        // saved here and restored after the write.
        var oldRT = RenderTexture.active;

        var tex = new Texture2D(rt.width, rt.height);
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();

        File.WriteAllBytes(pngOutPath, tex.EncodeToPNG());
        RenderTexture.active = oldRT;
        DestroyImmediate(tex);
    }
}
