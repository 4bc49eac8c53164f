/*
 * Hands out pattern instances from object pools, one pool per world id. GetWorld takes the next
 * object of Pools[id], so id must index Pools, and returns its Pattern component.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPooling : MonoBehaviour
{
    public static LevelPooling instance;
    public List<ObjectPool> Pools = new List<ObjectPool>();
    
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public Pattern GetWorld( int id)
    {
        return Pools[id].GetNext().GetComponent<Pattern>();
    }

}
