/*
 * Keeps one hidden, persistent GameObject that hosts components, and returns the requested
 * component type from it, adding it on first request. Each type therefore has at most one instance
 * there.
 */
using UnityEngine;

public class CALVAVEXWrappersCore : MonoBehaviour
{
    [HideInInspector] public static CALVAVEXWrappersCore Instance;
    [HideInInspector] public static GameObject container;

    public static T CreateComponentInstance<T>()
        where T : MonoBehaviour
    {
        // The first call builds the container so that it survives scene loads and stays hidden and
        // unsaved. It also registers Instance.
        if (container == null)
        {
            container = new GameObject("CALVAVEXWrappersCore");
            DontDestroyOnLoad(container);
            container.hideFlags = HideFlags.HideAndDontSave;
            Instance = container.AddComponent<CALVAVEXWrappersCore>();
        }
        var instance = container.GetComponent<T>();

        if (instance == null)
        {
            instance = container.AddComponent<T>();
        }

        return instance;
    }

    /// <summary>
    /// Shared static log level, starting at ErrorsAndInitialisation.
    /// </summary>
    public static TSMGLogLevel LogLevel = TSMGLogLevel.ErrorsAndInitialisation;
}
