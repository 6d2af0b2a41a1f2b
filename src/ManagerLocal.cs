/*
 * Gives static access to a GlobalConfig asset of type T: each read of Instance tries to load the
 * asset again, logs an error in play mode if nothing loaded, and returns null instead of throwing.
 */
using Sirenix.Utilities;
using UnityEngine;

/// <summary>
/// Base local manager.
/// </summary>
public class ManagerLocal<T> where T : GlobalConfig<T>, new()
{
    #region Variables
    // GlobalConfig instance member.
    public static T Instance { get { return Load(); } }
    #endregion


    #region Core methods
    /// <summary>
    /// Load serialized object instance.
    /// </summary>
    private static T Load()
    {
        GlobalConfig<T>.LoadInstanceIfAssetExists();
        // Outside play mode, a missing asset returns null without any log.
        if (GlobalConfig<T>.HasInstanceLoaded == false && Application.isPlaying == true)
            Debug.LogErrorFormat("{0}: {1} instance is NULL", nameof(ManagerLocal<T>), typeof(T).Name);

        if (GlobalConfig<T>.HasInstanceLoaded == false)
            return default(T);

        return GlobalConfig<T>.Instance;
    }
    #endregion
}
