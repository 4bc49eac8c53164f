/*
 * Keeps a growable ring of prefab instances parented under this object. GetNext hands out the next
 * inactive one round-robin and activates it, and callers return an object by deactivating it. When
 * every instance is active, Reallocate appends more and the search runs again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject m_prefab;
    public GameObject[] m_pool;
    public int m_poolSize = 24;
    public int reallocationSize = 24;

    /// <summary>
    /// Starts at -1 so the first GetNext begins at slot 0.
    /// </summary>
    private int m_index = -1;

    private void Awake()
    {
        Reallocate();
    }

    public void ResetAll()
    {
        foreach (GameObject obj in m_pool)
        {
            obj.SetActive(false);
        }
    }

    public GameObject GetNext()
    {
        // At most one full lap, starting just after the slot handed out last.
        for (int i = 1; i <= m_poolSize; ++i)
        {
            m_index = (m_index + 1) % m_poolSize;
            GameObject obj = m_pool[m_index];
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        // Every slot is active, so the pool grows by reallocationSize (24 becomes 48) before
        // scanning again.
        Reallocate();

        return GetNext();
    }

    private void Reallocate()
    {
        List<GameObject> pool = new List<GameObject>();
        pool.AddRange(m_pool);

        for (int i = 0; i < reallocationSize; ++i)
        {
            GameObject obj = Instantiate(m_prefab);
            obj.transform.SetParent(transform, false);
            obj.SetActive(false);
            pool.Add(obj);
        }

        m_pool = pool.ToArray();
        // m_poolSize follows the real array length, so the inspector default is replaced on Awake.
        m_poolSize = pool.Count;
    }
}
