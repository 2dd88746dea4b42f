/*
 * Checks popup windows: the mission result banner's text, colour and timed animation; a popup
 * driven through Program.Execute console commands; and closing a popup by tapping its fade.
 */
using System;
using System.IO;
using UnityEngine;
using Zenmetor.Localization;
using Xunit;

public class WindowTests : GameTest
{
	[Fact]
	public void ResultBannerShowsTheOutcomeAndAnimatesForItsTime()
	{
		Boot();
		MissionResultPopup failed = MissionResultPopup.Open();
		failed.Init(true);

		Assert.Equal("MISSION", failed.label1.text);
		Assert.Equal("FAILED", failed.label2.text);
		Assert.Equal(MainSingleton.NUI.colors.statsNegative.r, failed.label2.color.r);
		// The labels are transparent at 0.1 s and fully shown at 1.0 s while still animating.
		// After 2.4 s the animation has ended, with label1 faded out and moved off to the left.
		Engine.RunFor(0.1f);
		Assert.Equal(0f, failed.label1.alpha, 3);
		Engine.RunFor(0.9f);
		Assert.True(failed.IsAnimationPlaying());
		Assert.Equal(1f, failed.label1.alpha, 3);
		Engine.RunFor(1.4f);
		Assert.False(failed.IsAnimationPlaying());
		Assert.Equal(0f, failed.label1.alpha, 3);
		Assert.True(failed.label1.transform.localPosition.x < -1500f);

		MissionResultPopup won = MissionResultPopup.Open();
		won.Init(false);
		// Each Open gives a new result popup instance, unlike the rules popup below, which is
		// reused after closing.
		Assert.NotSame(failed, won);
		Assert.Equal("COMPLETE", won.label2.text);
		Assert.Equal(MainSingleton.NUI.colors.statsPositive.g, won.label1.color.g);
	}

	[Fact]
	public void APopupOpensFromItsViewAndItsCloseButtonClosesItThroughTheHost()
	{
		Boot();
		VIPEventRulesPopup popup = VIPEventRulesPopup.Open();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Command output goes to Console, so it is captured here, and the original writer is
		// restored in finally even if a command throws.
		Console.SetOut(output);
		try
		{
			Program.Execute("dump NUI");
			Program.Execute("click NUI/VIPEventRulesPopup/CloseButton");
			Program.Execute("dump NUI");
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.Contains("VIPEventRulesPopup [VIPEventRulesPopup", output.ToString());
		Assert.Contains("Title [UILabel] \"RULES\"", output.ToString());
		Assert.Contains("Clicked NUI/VIPEventRulesPopup/CloseButton", output.ToString());
		Assert.False(popup.gameObject.activeSelf);
		Assert.DoesNotContain(popup, MainSingleton.NUI.windowManager.activeWindows);
		Assert.Same(popup, VIPEventRulesPopup.Open());
	}

	[Fact]
	public void ATapOutsideClosesOnlyAPopupThatAllowsIt()
	{
		Boot();
		VIPEventRulesPopup popup = VIPEventRulesPopup.Open();
		popup.closeOnTapOutsideOfWindow = false;
		// The tap on the fade is handled either way; the flag decides whether it closes the popup.
		Assert.True(UICamera.Tap(popup.transform.Find(NUIPopup.FADE_NAME).gameObject));
		Assert.True(popup.IsOpen);

		popup.closeOnTapOutsideOfWindow = true;
		UICamera.Tap(popup.transform.Find(NUIPopup.FADE_NAME).gameObject);
		Assert.False(popup.IsOpen);
	}
}
