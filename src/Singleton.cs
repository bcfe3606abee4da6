using UnityEngine;
/// <summary>
/// Gives a script one instance that every other script reaches through Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    /// <summary>
    /// The instance in the scene, found on first use and kept while it lives.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
    public virtual void Awake()
    {
        instance = this as T;
    }
}
