using System;

/// <summary>
/// Execution order for a class.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
internal sealed class ExecutionOrderAttribute : Attribute
{
    // Execution order value
    public readonly int ExecutionOrder;

    /// <summary>
    /// Not inherited, so a subclass needs its own attribute to carry an order.
    /// </summary>
    public ExecutionOrderAttribute(int executionOrder)
    {
        ExecutionOrder = executionOrder;
    }
}
