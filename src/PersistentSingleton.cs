using UnityEngine;

/// <summary>
/// Base of a manager kept once across level loads: Instance is the one in the scene, or a new
/// GameObject holding one when there is none.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
