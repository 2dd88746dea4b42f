// Stand-in for the rewarded-video ad networks (AdColony's zones, and those behind the VideoAds
// package): the VideoAds provider interface (Zenmetor.VideoAds.Providers), and a network that has a
// video only after LoadVideo (a test's call). Show plays it through at once: started,
// the reward, finished.
using System;

namespace Zenmetor.VideoAds.Providers
{
	public interface IProvider
	{
		IProviderImpl Init(params object[] args);
	}

	public interface IProviderImpl
	{
		event Action onStarted;
		event Action onFinished;
		event Action<uint> onReward;

		bool isAvailable { get; }

		string debugInfo { get; }

		void Activate();

		void Deactivate();

		void Show();

		uint GetExpectedReward();
	}

	public class VideoAdsProvider : IProvider, IProviderImpl
	{
		private readonly string _name;
		private readonly uint _reward;
		private int _videosLoaded;

		public event Action onStarted = () => {};
		public event Action onFinished = () => {};
		public event Action<uint> onReward = (uint amount) => {};

		public VideoAdsProvider(string name, uint reward)
		{
			_name = name;
			_reward = reward;
		}

		public IProviderImpl Init(params object[] args)
		{
			return this;
		}

		/// <summary>
		/// Whether this network is the one that shows the next video.
		/// </summary>
		public bool isActive { get; private set; }

		public bool isAvailable
		{
			get { return _videosLoaded > 0; }
		}

		public string debugInfo
		{
			get { return _name + ": " + _videosLoaded + " video(s)"; }
		}

		/// <summary>
		/// The network gets a video ready to show.
		/// </summary>
		public void LoadVideo()
		{
			_videosLoaded++;
		}

		public void Activate()
		{
			isActive = true;
		}

		public void Deactivate()
		{
			isActive = false;
		}

		public void Show()
		{
			_videosLoaded--;
			onStarted();
			onReward(_reward);
			onFinished();
		}

		public uint GetExpectedReward()
		{
			return _reward;
		}
	}
}
