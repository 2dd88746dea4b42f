/// <summary>
/// Mirrors one tier's acquired flag onto its view: Connect hooks the tier and applies the current
/// state at once, and closing the view unhooks it.
/// </summary>
public class VIPEventTierUIPresenter
{
	private IVIPEventTierUIView _view;
	private VIPEventTier _tier;

	public VIPEventTierUIPresenter(IVIPEventTierUIView view)
	{
		_view = view;
		_view.Closed += HandleViewClosed;
	}

	private void HandleViewClosed(IVIPEventTierUIView obj)
	{
		Disconnect();
	}

	public void Connect(VIPEventTier tier)
	{
		Disconnect();
		_tier = tier;
		_tier.AcquiredChanged += HandleAcquiredChanged;

		HandleAcquiredChanged(tier);
	}

	public void Disconnect()
	{
		if (_tier == null)
			return;

		_tier.AcquiredChanged -= HandleAcquiredChanged;
		_tier = null;
	}

	private void HandleAcquiredChanged(VIPEventTier reward)
	{
		_view.acquired = reward.acquired;
	}
}
