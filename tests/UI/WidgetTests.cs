/*
 * Checks small UI widget behaviours, one per test: a typewriting label, a sprite fill animation,
 * override materials on custom widgets, the mission start button, and upgrade node looks by type.
 * Only the button test boots the game; the others build bare GameObjects and drive them with
 * Engine.RunFrame.
 */
using System;
using UnityEngine;
using Xunit;

public class WidgetTests : GameTest
{
	[Fact]
	public void TypewriterGrowsTheTextWithMarkupAtOnceAndStoppingShowsTheRest()
	{
		GameObject go = new GameObject("Typed");
		go.AddComponent<UILabel>();
		UITypewritingLabel typewriter = go.AddComponent<UITypewritingLabel>();
		UILabel label = go.GetComponent<UILabel>();
		int finished = 0;

		// Each 0.031 s frame reveals one more visible character, and the callback counts how many
		// times printing finishes.
		typewriter.ShowText("Hi [ff0000]you", () => finished++);
		Assert.Equal("", label.text);
		Engine.RunFrame(0.031f);
		Assert.Equal("H", label.text);
		Engine.RunFrame(0.031f);
		Engine.RunFrame(0.031f);
		// After three frames, three characters show, and the colour tag that follows them is added
		// whole rather than letter by letter.
		Assert.Equal("Hi [ff0000]", label.text);
		Assert.True(typewriter.IsPrinting());

		// StopPrinting returns true while printing. The next frame shows the full text and fires
		// the callback once, and after that StopPrinting returns false.
		Assert.True(typewriter.StopPrinting());
		Engine.RunFrame(0.031f);
		Assert.Equal("Hi [ff0000]you", label.text);
		Assert.Equal(1, finished);
		Assert.False(typewriter.StopPrinting());
	}

	[Fact]
	public void ALoopingFillWrapsRoundAndAOneShotFillStops()
	{
		GameObject looping = new GameObject("Looping");
		UISprite loopSprite = looping.AddComponent<UISprite>();
		UISpriteAnimationFillCustom loop = looping.AddComponent<UISpriteAnimationFillCustom>();
		loop.SetSpeed(2f);
		GameObject once = new GameObject("Once");
		UISprite onceSprite = once.AddComponent<UISprite>();
		UISpriteAnimationFillCustom oneShot = once.AddComponent<UISpriteAnimationFillCustom>();
		oneShot.loop = false;
		oneShot.SetSpeed(2f);

		Engine.RunFrame(0.25f);
		// At speed 2, a 0.25 s frame adds 0.5 of fill.
		Assert.Equal(0.5f, loopSprite.fillAmount, 3);
		Engine.RunFrame(0.25f);
		Engine.RunFrame(0.25f);
		Assert.True(loop.isPlaying);
		// After 0.75 s the loop would be at 1.5 and wraps to 0.5, while the one-shot stops full at
		// 1 and is no longer playing.
		Assert.Equal(0.5f, loopSprite.fillAmount, 3);
		Assert.False(oneShot.isPlaying);
		Assert.Equal(1f, onceSprite.fillAmount, 3);
	}

	[Fact]
	public void AnOverrideMaterialIsDrawnAndTheWidgetJoinsItsPanelAgain()
	{
		GameObject root = new GameObject("Panel");
		UIPanel panel = root.AddComponent<UIPanel>();
		GameObject labelObject = new GameObject("Label");
		labelObject.transform.parent = root.transform;
		UILabelCustom label = labelObject.AddComponent<UILabelCustom>();
		GameObject spriteObject = new GameObject("Sprite");
		spriteObject.transform.parent = root.transform;
		UISpriteCustom sprite = spriteObject.AddComponent<UISpriteCustom>();
		Material normal = new Material(Shader.Find("Unlit/Transparent Colored"));
		Material glow = new Material(Shader.Find("Unlit/Glow"));
		label.material = normal;
		sprite.material = normal;

		label.overrideMaterial = glow;
		sprite.overrideMaterial = glow;

		// While the override is set, it is what material returns for both the label and the
		// sprite.
		Assert.Same(glow, label.material);
		Assert.Same(glow, sprite.material);
		Assert.Same(panel, label.panel);
		// After the material change, the label is still in its parent panel's widget list.
		Assert.Contains(label, panel.widgets);
		label.overrideMaterial = null;
		// Clearing the override brings back the material that was set before.
		Assert.Same(normal, label.material);
	}

	[Fact]
	public void BattleButtonShowsItsEnergyCostAndIgnoresAClickRightAfterARelabel()
	{
		Boot();
		MissionStartButton button = NUIElement.Create<MissionStartButton>("MissionStartButton");
		int clicks = 0;
		button.Init(() => clicks++, true);
		button.SetEnergyCost(5);

		Assert.Equal("Battle", button.label1.text);
		Assert.Equal("5", Util.FindComponentInChilds<UILabel>(button.transform, "EnergyBlock/EnergyLabel").text);
		Assert.Equal(168f, button.height);
		// The y position is -400 plus half of the 168 height plus 10, which is -306.
		Assert.Equal(-400f + 84f + 10f, button.transform.localPosition.y, 3);
		// A tap right after the button is set up is ignored; after one frame a tap goes through
		// and counts one click.
		Assert.False(UICamera.Tap(button.gameObject));
		Engine.RunFrame(1f / 30f);
		Assert.True(UICamera.Tap(button.gameObject));
		Assert.Equal(1, clicks);

		button.HideEnergyBlock();
		Assert.False(button.transform.Find("EnergyBlock").gameObject.activeSelf);
	}

	[Fact]
	public void UpgradeTreeLookIsFoundByType()
	{
		UpgradeNodesSettings look = new GameObject("Look").AddComponent<UpgradeNodesSettings>();
		look.settings = new[]
		{
			new UpgradeNodesSettings.UpgradeTypeSetting { type = UpgradeTreeData.UpgradeType.Damage, iconName = "IconDamage", backColor = Color.yellow, scale = 1.2f },
			new UpgradeNodesSettings.UpgradeTypeSetting { type = UpgradeTreeData.UpgradeType.ClipSize, iconName = "IconClip" }
		};

		UpgradeNodesSettings.UpgradeTypeSetting damage = look.GetSetting(UpgradeTreeData.UpgradeType.Damage);
		Assert.Equal("IconDamage", damage.iconName);
		Assert.Equal(Color.yellow, damage.backColor);
		Assert.Equal(1.2f, damage.scale);
		// IconBackLockName was not set in the initializer, so this value is the setting's default.
		Assert.Equal("Dogtag_upgrade_locked", look.GetSetting(UpgradeTreeData.UpgradeType.ClipSize).iconBackLockName);
		// A type with no setting throws instead of returning a default.
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => look.GetSetting(UpgradeTreeData.UpgradeType.Accuracy));
	}
}
