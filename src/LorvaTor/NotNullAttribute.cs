using System;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Marker with no data for references that must be assigned before play.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class NotNullAttribute : PropertyAttribute
    {
    }
}
