/*
 * Loads the Resources asset named after type T, optionally under a subfolder, and caches it in a
 * static field kept per T, so later calls ignore their path.
 */
using UnityEngine;

public abstract class ScriptableObjectParameters<T> : ScriptableObject where T : ScriptableObject
{
    private static T m_parameters;

    public static T Get(string a_path = "")
    {
        // A failed load leaves the cache null, so the next call tries again.
        if (m_parameters == null)
        {
            var name = typeof(T).Name;
            if (a_path != string.Empty)
            {
                name = a_path + "/" + name;
            }
            m_parameters = Resources.Load<T>(name);
        }
        return m_parameters;
    }
}
