using UnityEngine;

/// <summary>
/// Lazy instance per type: it finds one in the scene, or else creates one that is kept across scene
/// loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static object _lock = new object();
    private static T _instance;
    /// <summary>
    /// This flag is static per closed type T, so once the application quits, Instance returns null
    /// instead of creating a new one while the objects are destroyed.
    /// </summary>
    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    // FindObjectOfType skips inactive objects, so an inactive T in the scene still
                    // leads to a new one being created.
                    _instance = FindObjectOfType(typeof(T)) as T;

                    // With duplicates, it logs and keeps the first one found; later calls return
                    // that one without checking again.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Hubo un error Reabre la escena");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();
                        DontDestroyOnLoad(singleton);
                    }
                }

                return _instance;
            }
        }
    }

    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
