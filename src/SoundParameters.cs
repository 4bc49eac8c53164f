/*
 * Abstract settings asset whose subclasses supply the clip array SoundManager plays by index, plus
 * a class name and a string list hidden from the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SoundParameters : ScriptableObjectParameters<SoundParameters>
{
    [HideInInspector]
    public string ClassName;
    
    public abstract AudioClip[] GetSources ();

    [HideInInspector]
    public List<string> EnumList = new List<string> ();
}
