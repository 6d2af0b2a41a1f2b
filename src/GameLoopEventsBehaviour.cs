/*
 * Exposes each IGameLoopEvents method as a button action that can be picked in the inspector.
 * Every method forwards unchanged to the game manager reached through
 * Managers.Instance.Global.Game.
 */
using System.Reflection;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class GameLoopEventsBehaviour : ButtonBehaviour, IGameLoopEvents
{
	protected override MethodInfo[] EventMethods => typeof(IGameLoopEvents).GetMethods();

	public void OnGame_Continue()
	{
		Managers.Instance.Global.Game.OnGame_Continue();
	}

	public void OnGame_ModeSelection(eGameMode i_GameMode)
	{
		Managers.Instance.Global.Game.OnGame_ModeSelection(i_GameMode);
	}

	/// <summary>
	/// Unlike the other methods here, this one is virtual, so a subclass can change what happens
	/// before game over.
	/// </summary>
	public virtual void OnGame_OnGamePreOver()
	{
		Managers.Instance.Global.Game.OnGame_OnGamePreOver();
	}

	public void OnGame_OnGameOver()
	{
		Managers.Instance.Global.Game.OnGame_OnGameOver();
	}

	public void OnGame_Pause()
	{
		Managers.Instance.Global.Game.OnGame_Pause();
	}

	public void OnGame_UnPause()
	{
		Managers.Instance.Global.Game.OnGame_UnPause();
	}

	public void OnGame_Reset()
	{
		Managers.Instance.Global.Game.OnGame_Reset();
	}

	public void OnGame_Start()
	{
		Managers.Instance.Global.Game.OnGame_Start();
	}
}
