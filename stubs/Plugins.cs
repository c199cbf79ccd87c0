// Stand-ins for the ad, store-review and billing plug-ins (ADManager, PluginManager, AnalyAdapter,
// IapManager) and the Bones2D animation plug-in's Armature. Nothing is shown, no review completes,
// no purchase is made: each call prints one line.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public class ADManager
{
    public static ADManager instance { get; } = new ADManager();
    public void Showbanner() => Console.WriteLine("ad: show banner");
    public void Hidebanner() => Console.WriteLine("ad: hide banner");
    public void ShowInterstitialVideoAd(string place) => Console.WriteLine("ad: interstitial " + place);
    public void ShowNativeAd2(string place, Rect rect) => Console.WriteLine($"ad: native {place} {rect.x} {rect.y} {rect.width}x{rect.height}");
    public void HideNativeAd() => Console.WriteLine("ad: hide native");
}

public class PluginManager
{
    public static PluginManager Instance { get; } = new PluginManager();
    /// <summary>Raised by a completed store review; none completes on this machine.</summary>
    public event Action OnRateusSuccedEvent;
    public void ShowNativeIconAd() => Console.WriteLine("ad: native icon");
}

public class AnalyAdapter
{
    static readonly AnalyAdapter instance = new AnalyAdapter();
    public static AnalyAdapter getInstance() => instance;
    public void rateus() => Console.WriteLine("store: review asked");
}

/// <summary>Billing: unpaid. No purchase can be made here; only test code may set it paid.</summary>
public class IapManager
{
    public static IapManager instance { get; } = new IapManager();
    internal bool paidForTests;
    public bool isBuyFullversion() => paidForTests;
    public void BuyFullVersion() => Console.WriteLine("iap: no purchase can be made here");
    public void Restore() => Console.WriteLine("iap: nothing to restore");
    public void CheckIAP() => Console.WriteLine("iap: check");
}

namespace Bones2D
{
    /// <summary>The animation plug-in's armature component: here only the Animator it drives.</summary>
    public class Armature : MonoBehaviour
    {
        public Animator animator;
    }
}
