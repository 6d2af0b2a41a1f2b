/*
 * Declares two empty classes; neither has any members or behaviour of its own.
 */
using UnityEngine.UI;
using TMPro;

public class HeyZapMediation
{
}

public class UnityVideo
{
}
