/*
 * Declares a PropertyAttribute with no data that may be placed on any target.
 */
using System;
using System.Linq;
using UnityEngine;

[AttributeUsage(AttributeTargets.All)]
public class HrAttribute : PropertyAttribute
{
}
