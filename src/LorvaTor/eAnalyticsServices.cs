/*
 * Bit flags selecting analytics services; ALL combines every listed service and equals 62.
 */
using System;
namespace LorvaTor
{
    [Flags]
    public enum eAnalyticsServices
    {
        UnityAnalytics = 2,
        GoogleAnalytics = 4,
        Firebase = 8,
        GameAnalytics = 16,
        Facebook = 32,
        ALL = 2 | 4 | 8 | 16 | 32
    }
}
