// Stand-in for the Android native helper: the exit prompt is a device dialog, so it is kept until
// the user (a test, or the host) answers it.
using System;
using UnityEngine;

public class AndroidUtils
{
	static readonly AndroidUtils s_Instance = new AndroidUtils();
	Action m_OnConfirm;
	Action m_OnCancel;

	public static AndroidUtils Instance
	{
		get { return s_Instance; }
	}

	/// <summary>Whether the exit prompt waits for an answer.</summary>
	public bool IsExitPromptShown { get; private set; }

	public void ShowExitPrompt(Action onConfirm, Action onCancel)
	{
		Debug.Log("Android: exit prompt shown");
		IsExitPromptShown = true;
		m_OnConfirm = onConfirm;
		m_OnCancel = onCancel;
	}

	/// <summary>The user's answer to the exit prompt.</summary>
	public void AnswerExitPrompt(bool exit)
	{
		IsExitPromptShown = false;
		Action answer = exit ? m_OnConfirm : m_OnCancel;
		m_OnConfirm = null;
		m_OnCancel = null;
		answer?.Invoke();
	}
}
