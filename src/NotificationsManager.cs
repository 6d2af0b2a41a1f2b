using LorvaTor;

using UnityEngine;

/// <summary>
/// Overriding NotificationsManagerBase functions
/// </summary>
public class NotificationsManager : NotificationsManagerBase
{
    public override void OnInit_AppLaunch()
    {
        // Adds nothing to the base launch step.
        base.OnInit_AppLaunch();
    }
}
