/*
 * Holds an icon renderer and a description text; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicHelpPopUp : MonoBehaviour
{

    public SpriteRenderer IconRenderer;
    public Text Description;
 
    void Start()
    {
       
        
    }

    void Update()
    {


    }
}
