using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Custom attribute for injection
/// </summary>
[AttributeUsage(System.AttributeTargets.All)]
public class InjectAttribute : PropertyAttribute
{
    // Injection name
    public string InjectionName;
}
