/*
 * A Unity UI button that shows a running event's countdown and the spending still needed for the
 * next goal. Awake finds the child labels by path and sends clicks out as FullInfoRequested.
 * Activate stores the end date and shows the object, and Update then redraws the timer every
 * frame. Enabling and disabling raise ActiveChanged, which presenters use to attach or drop their
 * subscriptions.
 */
using System;
using UnityEngine;

public class VIPEventButton : MonoBehaviour, IVIPEventShortInfoUIView
{
	public event Action<IVIPEventShortInfoUIView> ActiveChanged = delegate { };
	public event Action<IVIPEventShortInfoUIView> FullInfoRequested = delegate { };

	public bool Active
	{
		get { return gameObject.activeInHierarchy; }
	}

	public int amountToNextLevel
	{
		set
		{
			// This label is optional, unlike the reward label used by nextLevel.
			if (_amountToNextLevelLabel)
			{
				_amountToNextLevelLabel.text = value.ToString();
			}
		}
	}

	public int nextLevel
	{
		set
		{
			_nextLevelAmountLabel.text = value.ToString();
			// A value of zero hides the whole amount block, which is how presenters show that no
			// goal is left.
			_amountToNextLevelControl.SetActive(value > 0);
		}
	}

	public void Activate(DateTime endDate)
	{
		_endDate = endDate;
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void HandleOnClick()
	{
		FullInfoRequested(this);
	}

	protected virtual void Awake()
	{
		_button = GetComponent<UIBaseButton>();
		_button.onClick += HandleOnClick;
		_timeToEndLabel = Util.FindComponentInChilds<UILabel>(transform, "EventTimer/Label");
		_amountToNextLevelLabel = Util.FindComponentInChilds<UILabel>(transform, "AmountToNextLevel/Lack");
		_nextLevelAmountLabel = Util.FindComponentInChilds<UILabel>(transform, "AmountToNextLevel/Reward");
		_amountToNextLevelControl = transform.Find("AmountToNextLevel").gameObject;
	}

	private void Update()
	{
		if (_timeToEndLabel)
		{
			var timeSpan = _endDate - DateTime.UtcNow;
			// Hours do not wrap at 24, so 1 day 2 h 5 m 9 s shows as 26:05:09; once the end date
			// has passed, the parts turn negative.
			_timeToEndLabel.text = string.Format("{0:0}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
		}
	}

	private void OnEnable()
	{
		ActiveChanged(this);
	}

	private void OnDisable()
	{
		gameObject.SetActive(false);
		ActiveChanged(this);
	}

	private UIBaseButton _button;
	private UILabel _timeToEndLabel;
	private UILabel _amountToNextLevelLabel;
	private UILabel _nextLevelAmountLabel;
	private GameObject _amountToNextLevelControl;
	private DateTime _endDate;
}
