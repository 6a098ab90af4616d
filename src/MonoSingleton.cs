using UnityEngine;

/// <summary>
/// A script of which the scene holds one. Instance points at the latest to wake, so a reloaded
/// scene's copy replaces the destroyed one.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
