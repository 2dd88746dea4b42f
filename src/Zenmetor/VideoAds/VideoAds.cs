/*
 * Static front for rewarded video ads. It selects the first available provider from an ordered
 * list and routes calls through a small state machine. Init must run first: it initialises each
 * provider, forwards their rewards to onReward, and builds the context. Show, isAvailable and
 * GetExpectedReward each rerun selection. Selection keeps the current provider while it reports
 * available or is mid-video, and otherwise moves to the first available provider or to a state
 * that does nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenmetor.VideoAds.Providers;


namespace Zenmetor.VideoAds
{
	public class VideoAds
	{
		private class Logger : LoggerSingleton<Logger>
		{
			public Logger() { SetLoggerName("Package.VideoAds");}
		}


		/// <summary>
		/// Each event starts with an empty handler, so raising it needs no subscriber.
		/// </summary>
		public static event Action onStarted = () => {};
		public static event Action onFinished = () => {};
		public static event Action<uint> onReward = (uint i) => {};


		private class StateContext<TState>
			where TState : class, IVideoAdsState
		{
			public TState state { get; private set; }


			public void Transit(TState toState, Action transitionFunc)
			{
				// The old state exits and state is null while transitionFunc runs, then the new
				// state enters.
				if (state != null)
					state.Exit();
				state = null;

				if (transitionFunc != null)
					transitionFunc();

				state = toState;

				if (state != null)
					state.Enter();
			}
		}

		private class ActiveProviderState : IVideoAdsState
		{
			private IProviderImpl _provider;
			private bool _videoIsPlaying;


			public ActiveProviderState(IProviderImpl provider)
			{
				_provider = provider;
			}


			public void Enter()
			{
				_provider.Activate();

				// Exit removes these handlers, so only the active provider's start and finish
				// events reach VideoAds.
				_provider.onStarted += OnStarted;
				_provider.onFinished += OnFinished;
			}

			public void Exit()
			{
				_provider.Deactivate();

				_provider.onStarted -= OnStarted;
				_provider.onFinished -= OnFinished;
			}


			public void Show()
			{
				if (_provider.isAvailable)
				{
					_videoIsPlaying = true;

					_provider.Show();
				}
			}

			public bool isAvailable
			{
				// This stays true while a video it started is playing, so selection does not
				// switch away mid-video even if the provider stops reporting available.
				get { return _provider.isAvailable || _videoIsPlaying; }
			}


			public uint GetExpectedReward()
			{
				return _provider.GetExpectedReward();
			}

			private void OnStarted()
			{
				if (VideoAds.onStarted != null)
					VideoAds.onStarted();
			}

			private void OnFinished()
			{
				_videoIsPlaying = false;

				if (VideoAds.onFinished != null)
					VideoAds.onFinished();

				// Selection runs again after each video. If this provider is no longer available,
				// this state exits and another is entered.
				ActivateNextProvider();
			}
		}

		private class NoAvailableProvidersState : IVideoAdsState
		{
			public void Enter() {}
			public void Exit() {}


			public void Show() {}

			public bool isAvailable { get { return false; } }

			public uint GetExpectedReward() { return 0; }
		}


		private interface IVideoAdsState
		{
			void Enter();
			void Exit();


			void Show();
			bool isAvailable { get; }


			uint GetExpectedReward();
		}


		private static StateContext<IVideoAdsState> _context;
		private static IVideoAdsState _activeState;


		private static List<IProviderImpl> _providers = null;
		private static string _debugInfo = string.Empty;
		public static void Init(IProvider[] providers)
		{
			// Only the first call has an effect; later calls are ignored even if they pass
			// different providers.
			if (_providers == null)
			{
				_providers = new List<IProviderImpl>();
				var debugInfoSB = new StringBuilder(string.Empty);

				foreach (var provider in providers)
				{
					var providerImpl = provider.Init();
					// Rewards are forwarded from every provider, not only from the active one.
					providerImpl.onReward += OnReward;
					_providers.Add(providerImpl);

					debugInfoSB.Append(providerImpl.debugInfo).Append("\n");
				}
				_debugInfo = debugInfoSB.ToString();

				_context = new StateContext<IVideoAdsState>();
				ActivateNextProvider();
			}
		}

		/// <summary>
		/// This requires Init, because _context is null before it runs.
		/// </summary>
		public static void Show() {
			ActivateNextProvider();
			_context.state.Show();
		}

		public static bool isAvailable
		{
			get
			{
				ActivateNextProvider();
				return _context.state.isAvailable;
			}
		}


		public static string debugInfo
		{
			get { return _debugInfo; }
		}


		public static uint GetExpectedReward()
		{
			ActivateNextProvider();
			return _context.state.GetExpectedReward();
		}


		private static void OnReward(uint amount)
		{
			if (onReward != null)
				onReward(amount);
		}


		private static void ActivateNextProvider()
		{
			// Example: with providers [A, B], if A stops being available after its video, the loop
			// finds B and enters it. If neither is available, the empty state is entered instead.
			if (_context.state == null || !_context.state.isAvailable)
			{
				foreach (var provider in _providers)
				{
					if (provider.isAvailable)
					{
						_context.Transit(new ActiveProviderState(provider), null);
						return;
					}
				}

				// This avoids replacing one empty state with another on every call.
				if (_context.state == null || !(_context.state is NoAvailableProvidersState))
					_context.Transit(new NoAvailableProvidersState(), null);
			}
		}
    }
}
