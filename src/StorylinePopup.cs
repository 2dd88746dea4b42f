using System;
using Zenmetor.Localization;

/// <summary>
/// A storyline entry: the speaker and the typed text. The continue button first shows the whole
/// text, then closes. Children: Speaker, Text (with UITypewritingLabel), ContinueButton.
/// </summary>
public class StorylinePopup : NUIPopup
{
	private UILabel _speaker;
	private UITypewritingLabel _text;
	private Action _onFinish;
	private SpeakerConfig _speakers;

	public static StorylinePopup Open()
	{
		return Open<StorylinePopup>();
	}

	private void Awake()
	{
		closeOnTapOutsideOfWindow = false;
		GetComponent(ref _speaker, "Speaker");
		GetComponent(ref _text, "Text");
		Util.FindComponentInChilds<UIBaseButton>(transform, "ContinueButton").onClick = OnContinue;
		Util.FindComponentInChilds<UISimpleButton>(transform, "ContinueButton").SetText(Strings.GetString("CONTINUE"));
		_speakers = SpeakerConfig.LoadInstance();
	}

	public void Init(StorylineData story, Action onFinish)
	{
		_onFinish = onFinish;
		SpeakerData speaker = _speakers.items.Find(s => s.id == story.speakerId);
		_speaker.text = speaker != null ? Strings.GetString(speaker.nameId) : string.Empty;
		_text.ShowText(Strings.GetString(story.textId), null);
	}

	private void OnContinue()
	{
		if (_text.StopPrinting())
		{
			return;
		}
		Close();
		_onFinish();
	}
}
