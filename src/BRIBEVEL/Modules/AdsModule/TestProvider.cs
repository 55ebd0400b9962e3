/*
 * Fake ad provider that shows no ads but reports success: it registers itself with Ads before the
 * first scene loads, raises its show events and completes callers at once with configurable
 * success flags. The Xp subclass also calls a stored cache callback each time Ready is set to
 * true.
 */
using System;
using UnityEngine;

using Debug = UnityEngine.Debug;

namespace BRIBEVEL.Modules.AdsModule
{
  public class TestProviderXp : TestProvider, IVideoCrosspromo, IInterstitialCrosspromo
  {
    System.Action crosspromoCallback;

    public override bool Ready
    {
      set
      {
        base.Ready = value;
        // Fires on every assignment of true, even when Ready was already true; the getter still
        // comes from the base auto-property.
        if(Ready && this.crosspromoCallback != null) this.crosspromoCallback();
      }
    }

    void ICrosspromo.SetCacheEventHandler(Action callback)
    {
      // Replaces any earlier handler instead of adding to it.
      this.crosspromoCallback = callback;
    }
  }

  public class TestProvider : IVideo, IInterstitial
  {
    public const string TestId = "tprg";
    public bool VideoCallbackSuccess = false;
    public bool InterstitialCallbackSuccess = false;

    public TestProvider()
    {
      {
        // The empty handler keeps ReceivedShow non-null, so the forwarding handlers below and both
        // Show methods can raise events without null checks.
        this.ReceivedShow += () => { };

        this.ReceivedShowInterstitial += () =>
        {
          this.ReceivedShow();
        };

        this.ReceivedShowVideo += () =>
        {
          this.ReceivedShow();
        };
      }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Register()
    {
      Debug.Log("TestProvider.Register");
      var test = new TestProvider();
      // Both success flags default to false, so the registered instance sets them to complete
      // every show successfully.
      test.Ready = true;
      test.VideoCallbackSuccess = true;
      test.InterstitialCallbackSuccess = true;
      Ads.RegisterProvider(test);
    }

    #region events
    public event System.Action ReceivedShow;

    public event System.Action Initialized;

    public event System.Action ReceivedShowInterstitial;

    public event System.Action ReceivedShowVideo;

    public event System.Action ReceivedCache;
    #endregion

    public string Id
    {
      get
      {
        return TestProvider.TestId;
      }
    }

    public virtual bool Ready { get; set; }

    void IInterstitial.Show(string placement, Action<bool> completed)
    {
      Debug.Log("TestProvider.IInterstitial.Show");

      this.ReceivedShowInterstitial();

      if(completed != null)
      {
        // The callback runs synchronously before Show returns, and placement is ignored.
        completed(this.InterstitialCallbackSuccess);
      }
    }

    bool IInterstitial.IsReady()
    {
      return Ready;
    }

    void IInterstitial.Cache()
    {
      // Caching changes no state, and Ready keeps its value.
      if(this.ReceivedCache != null)
      {
        this.ReceivedCache();
      }
    }

    void IVideo.Show(string placement, Action<bool> completed)
    {
      Debug.Log("TestProvider.IVideo.Show");

      this.ReceivedShowVideo();

      if(completed != null)
      {
        completed(this.VideoCallbackSuccess);
      }
    }

    bool IVideo.IsReady()
    {
      return Ready;
    }

    void IProvider.Initialize()
    {
      if(this.Initialized != null)
      {
        this.Initialized();
      }
    }
  }
}
