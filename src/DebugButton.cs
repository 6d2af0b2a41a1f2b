/*
 * Stubs out the IAdDebugButton interface with ad calls that do nothing and loaded checks that
 * report true, exposes that interface's methods through EventMethods, and adds a switch for an Fps
 * component.
 */
using System.Reflection;
using LorvaTor;

public class DebugButton : ButtonBehaviour, IAdDebugButton
{
    protected override MethodInfo[] EventMethods
    {
        get
        {
            // Returns the public methods declared on IAdDebugButton, found by reflection.
            return typeof(IAdDebugButton).GetMethods();
        }
    }

    public void RequestBanner(){}
    public void ShowBanner(){}
    public void HideBanner(){}
    public void RequestInterstital(){}
    public void ShowInterstitial(){}
    public void ShowRewardVideo(){}
    public void ShowRewardVideo(System.Action<string> i_RewardCallback){}
    public void ShowTestSuite(){}
    public bool IsInterstitialLoaded(){ return true;}
    public bool IsRewardVideoLoaded(){ return true;}

    public void ToggleFPS()
    {
        // Each call flips the state: it adds Fps to the Ads object when absent and destroys it
        // when present.
        if(Singleton<Managers>.Instance.Global.Ads.gameObject.GetComponent<Fps>() == null)
        {
            Singleton<Managers>.Instance.Global.Ads.gameObject.AddComponent<Fps>();
        }
        else
        {
            UnityEngine.Object.Destroy(Singleton<Managers>.Instance.Global.Ads.gameObject.GetComponent<Fps>());
        }
    }
}
