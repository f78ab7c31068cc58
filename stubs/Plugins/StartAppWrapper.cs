// Stand-in for the StartApp ad plugin's StartAppWrapper: no ad network is reached. It keeps the ad
// that was loaded and, when it is shown, plays it to the listeners; the user taps it only when the host
// says so (tapsNextAd); the back key shows no exit ad.
namespace StartApp
{
	public static class StartAppWrapper
	{
		public enum AdMode { REWARDED_VIDEO }

		public interface VideoListener
		{
			void onVideoCompleted();
		}

		public interface AdDisplayListener
		{
			void adHidden();
			void adDisplayed();
			void adClicked();
		}

		/// <summary>
		/// Set by the host when the user taps the next ad shown; that ad uses it up.
		/// </summary>
		public static bool tapsNextAd;

		private static VideoListener videoListener;
		private static bool loaded;
		private static bool videoLoaded;

		public static void setVideoListener(VideoListener listener) => videoListener = listener;

		public static void loadAd()
		{
			loaded = true;
			videoLoaded = false;
		}

		public static void loadAd(AdMode mode)
		{
			loaded = true;
			videoLoaded = mode == AdMode.REWARDED_VIDEO;
		}

		/// <summary>
		/// Shows the loaded ad, which is used up: displayed, tapped if the host said so, the video
		/// completed if it was a rewarded video, then hidden.
		/// </summary>
		public static void showAd(AdDisplayListener listener)
		{
			if (!loaded) return;
			loaded = false;
			listener.adDisplayed();
			if (tapsNextAd) listener.adClicked();
			tapsNextAd = false;
			if (videoLoaded) videoListener?.onVideoCompleted();
			listener.adHidden();
		}

		public static bool onBackPressed(string gameObjectName) => false;
	}
}
