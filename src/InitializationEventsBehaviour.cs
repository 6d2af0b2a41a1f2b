/*
 * Offers the ICoreLoopEvents methods as button actions. Only OnCoreLoop_Awake does anything: it
 * logs an error and then passes the call to LifeCycleManager. The other methods are virtual and
 * empty, so a subclass can supply their behaviour.
 */
using UnityEngine;
using LorvaTor;
using System.Reflection;
using UnityEngine.Events;

public class InitializationEventsBehaviour : ButtonBehaviour, ICoreLoopEvents
{
	protected override MethodInfo[] EventMethods => typeof(ICoreLoopEvents).GetMethods();

	public virtual void OnCoreLoop_Awake()
	{
        Debug.LogError("SSSS");
		LifeCycleManager.Instance.OnCoreLoop_Awake();
	}

	public virtual void OnCoreLoop_Start()
	{
	}

	public virtual void OnCoreLoop_End()
	{
	}

	public virtual void OnCoreLoop_Reset()
	{
	}
}
