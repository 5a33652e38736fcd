// A plain stand-in for the ad networks behind the game's ad calls: no ad SDK, each call prints
// which ad was asked for.
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void ShowAdmobUnity() { Console.WriteLine("ad: ShowAdmobUnity"); }
    public void ShowAppLovinStartappadmob() { Console.WriteLine("ad: ShowAppLovinStartappadmob"); }
    public void ShowAppLovinUnityHeyzap() { Console.WriteLine("ad: ShowAppLovinUnityHeyzap"); }
    public void ShowUnityHeyzappApplovinAdmobStartapp() { Console.WriteLine("ad: ShowUnityHeyzappApplovinAdmobStartapp"); }
    public void ShowHeyzappadmobunityApplovinStartapp() { Console.WriteLine("ad: ShowHeyzappadmobunityApplovinStartapp"); }
}
