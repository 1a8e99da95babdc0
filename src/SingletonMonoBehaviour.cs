/*
 * Gives each MonoBehaviour subclass T one shared static instance. The first read of Instance finds
 * an existing T in the scene, or else creates a new GameObject carrying one.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    instance = (T)new GameObject(typeof(T).Name).AddComponent(typeof(T));
                }
            }
            return instance;
        }
    }
}
