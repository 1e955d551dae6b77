// Stand-in for Google's ad service (GoogleMobileAds.Api): no ads are served here. A load answers on a
// later frame, AdLoaded while online and AdFailedToLoad when not; Show gives AdOpened, then AdClosed on
// a later frame as the user dismisses it. Hide and Destroy end an ad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }

	public enum AdPosition { Top }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		internal Dictionary<string, string> extras = new Dictionary<string, string>();

		public class Builder
		{
			private AdRequest _request = new AdRequest();

			public Builder AddExtra(string pKey, string pValue)
			{
				_request.extras[pKey] = pValue;
				return this;
			}

			public AdRequest Build()
			{
				return _request;
			}
		}
	}

	public abstract class AdView
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		private string _adUnitId;
		private bool _destroyed;

		protected AdView(string pAdUnitId)
		{
			_adUnitId = pAdUnitId;
		}

		public void LoadAd(AdRequest pRequest)
		{
			List<string> extras = new List<string>();
			foreach (KeyValuePair<string, string> extra in pRequest.extras)
			{
				extras.Add(extra.Key + "=" + extra.Value);
			}
			Debug.Log("GoogleMobileAds: " + GetType().Name + " " + _adUnitId + " requested with " + string.Join(", ", extras));
			Later(() =>
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					Raise(AdLoaded);
				}
				else if (AdFailedToLoad != null)
				{
					AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
				}
			});
		}

		public void Destroy()
		{
			_destroyed = true;
		}

		protected void Later(Action pAction)
		{
			EngineLoop.Later(() =>
			{
				if (!_destroyed)
				{
					pAction();
				}
			});
		}

		protected void Opened()
		{
			Raise(AdOpened);
		}

		protected void Closed()
		{
			Raise(AdClosed);
		}

		private void Raise(EventHandler<EventArgs> pEvent)
		{
			if (pEvent != null)
			{
				pEvent(this, EventArgs.Empty);
			}
		}
	}

	public class InterstitialAd : AdView
	{
		public InterstitialAd(string pAdUnitId) : base(pAdUnitId)
		{
		}

		public void Show()
		{
			Debug.Log("GoogleMobileAds: interstitial shown");
			Later(() =>
			{
				Opened();
				Later(Closed);
			});
		}
	}

	public class BannerView : AdView
	{
		/// <summary>
		/// The size and position are ignored here; in the Google Mobile Ads plug-in they place and
		/// size the banner on screen.
		/// </summary>
		public BannerView(string pAdUnitId, AdSize pSize, AdPosition pPosition) : base(pAdUnitId)
		{
		}

		public void Hide()
		{
			Debug.Log("GoogleMobileAds: banner hidden");
			// Hiding also destroys the banner here, so any pending events are dropped; in the
			// Google Mobile Ads plug-in, Hide only hides the banner, and it can be shown again.
			Destroy();
		}
	}
}
