using UnityEngine;

/// <summary>
/// Script unique de la scène : celui de la scène, sinon un nouveau
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // For a UnityEngine.Object, == null is also true once the object is destroyed, so a
            // destroyed instance is looked up or created again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                // When the scene has none, a new GameObject named after the type is created to
                // hold the component.
                if (_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }
}
