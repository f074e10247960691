// Stand-in for the Audience Network SDK (AudienceNetwork): a plain banner with no server that
// loads on the next frame unless it was disposed first.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class AdView : IDisposable
    {
        public FBAdViewBridgeCallback AdViewDidLoad;
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError;
        private bool disposed;

        public AdView(string placementId, AdSize size) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            Engine.Later(() =>
            {
                if (disposed) return;
                Engine.Print("ad Audience Network banner loaded");
                AdViewDidLoad?.Invoke();
            });
        }

        public bool Show(double y)
        {
            Engine.Print("ad Audience Network banner shown at y " + y);
            return true;
        }

        public void Dispose()
        {
            if (!disposed) Engine.Print("ad Audience Network banner disposed");
            disposed = true;
        }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        public static double height() { return 720; }
    }
}
