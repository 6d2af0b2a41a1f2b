using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Generic class for different variable we use.
/// </summary>
public class GenericVariable<T> : ScriptableObject
{
    // Value changed callback
    public UnityAction<T> OnValueChanged = null;

    // If true don't set the value back to default on reset. Set it to false if you want to hard reset it.
    [System.NonSerialized]
    private bool m_DisableDefaultValueReset = false;

    [SerializeField]
    public T DefaultValue = default(T);

    [Header("Don't set this value, it will be resetted to DefaultValue on game start")]
    [SerializeField]
    private T value = default(T);

    // Property to get and set. Every time the value is set, OnValueChanged gets called.
    public T Value
    {
        get
        {
            return this.value;
        }
        set
        {
            // Any set blocks the OnEnable reset until the object is loaded again, because the flag
            // is not serialized.
            m_DisableDefaultValueReset = true;
            this.value = value;

            // Invoke onValueChanged callback if not null
            if (OnValueChanged != null)
            {
                // Listeners fire even when the new value equals the old one.
                OnValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>
    /// Start called when the variable is enable.
    /// </summary>
    private void OnEnable()
    {
        // Resets only if nothing has set Value since load; the reset itself raises the flag and
        // fires OnValueChanged.
        if (!m_DisableDefaultValueReset && !EqualityComparer<T>.Default.Equals(Value, DefaultValue))
        {
            Value = DefaultValue;
        }
    }

    /// <summary>
    /// Called when SO is destroyed. Reset value to default
    /// </summary>
    private void OnDestroy()
    {
        // Goes through Value, so listeners are called during destruction.
        Value = DefaultValue;
    }

    /// <summary>
    /// Set the value
    /// </summary>
    /// <param name="i_Value"></param>
    public void SetValue(T i_Value)
    {
        Value = i_Value;
    }

    /// <summary>
    /// Set the value
    /// </summary>
    /// <param name="i_Value"></param>
    public void SetValue(GenericVariable<T> i_Value)
    {
        Value = i_Value.Value;
    }
}
