using LorvaTor;
using LorvaTor.Events_System;


using UnityEngine;

/// <summary>
/// Static Mediator Class - Used to call functions without caring about the object itself, used to decouple test classes.
/// </summary>
public static class Mediator
{

    /// <summary>
    /// Created on first access; every later call returns the same SDK instance.
    /// </summary>
    public static IMediator Instance
    {
        get
        {
            if (_Mediator == null)
            {

                _Mediator = new MediatorSDK();
            }

            return _Mediator;
        }
    }

    private static IMediator _Mediator;
   
}


/// <summary>
/// Example, Custom Class to be used in the Mediator - can call outer project functions, as well
/// </summary>
public class MediatorProject : IMediator
{
    /// <summary>
    /// Loads build index 0 directly, without the SDK.
    /// </summary>
    public  void RestartLevel() => UnityEngine.SceneManagement.SceneManager.LoadScene(0);

}

/// <summary>
/// Example,the SDK Mediator holds reference to the SDK and can call SDK functions.
/// </summary>
public class MediatorSDK : IMediator
{
    /// <summary>
    /// Restarts through the SDK scene manager.
    /// </summary>
    public   void RestartLevel()  => Managers.Instance.Global.Scene.ReloadMainScene();
}
