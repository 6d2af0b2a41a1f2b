// Stands in for the Google Analytics v4 scene component: it holds the tracking codes that the
// game's settings editor reads and writes.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string androidTrackingCode;
    public string IOSTrackingCode;
}
