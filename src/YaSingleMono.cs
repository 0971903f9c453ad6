using UnityEngine;

/// <summary>
/// MonoBehaviour base that keeps the latest awakened instance of T in Instance; a newer instance
/// replaces an older one.
/// </summary>
public class YaSingleMono<T> : MonoBehaviour where T : YaSingleMono<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
