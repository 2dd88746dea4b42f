/*
 * Checks the chance upgrade popup's RP amount against a test node whose optional price caps the
 * RP. The amount is driven three ways: through the slider, by single taps on plus and minus, and
 * by holding plus, which must speed up over time and stop on release. The cost formula label and
 * the RP label are read back after each change.
 */
using UnityEngine;
using Xunit;

public class ChanceUpgradeTests : MapTest
{
	[Fact]
	public void TheRpAmountFollowsTheSliderAndThePlusMinusButtonsWhichSpeedUpWhenHeld()
	{
		Boot();
		UpgradeTreeNodePlate plate = new GameObject("Node").AddComponent<UpgradeTreeNodePlate>();
		// With an optional price of 50, a slider at 0.5 means 25 RP.
		plate.node = new UpgradeTreeData.Node { price1 = 500, currency1 = "soft", optionalPrice = 50 };
		ChanceUpgradePopup popup = ChanceUpgradePopup.Open();
		popup.Init(plate);
		Engine.RunFrame(1f / 30f);
		string rp = UIUtil.ToNGUIString(Const.CURRENCY_3_COLOR) + "RP\n";
		Assert.Equal(rp + "0", Text(popup, "CenterBlock/RpLabel"));
		Assert.Equal("$ 500 + RP 0", Text(popup, "CostBlock/FormulaLabel"));

		Find<UISimpleSlider>(popup, "BarBlock/Slider").progressValue = 0.5f;
		Assert.Equal(rp + "25", Text(popup, "CenterBlock/RpLabel"));
		// Two pluses and one minus take 25 to 26.
		Tap(popup, "CenterBlock/PlusButton");
		Tap(popup, "CenterBlock/PlusButton");
		Tap(popup, "CenterBlock/MinusButton");
		Assert.Equal("$ 500 + RP 26", Text(popup, "CostBlock/FormulaLabel"));

		GameObject plus = popup.transform.Find("CenterBlock/PlusButton").gameObject;
		// A held button is simulated with NGUI OnPress messages. In the first 0.25 s nothing is
		// added yet.
		plus.SendMessage("OnPress", true);
		Engine.RunFor(0.25f);
		Assert.Equal(26, popup.optionalPrice);
		Engine.RunFor(1f);
		int afterOneSecond = popup.optionalPrice;
		Engine.RunFor(1f);
		// The gain in the second held second must be larger than in the first, which shows the
		// repeat speeds up.
		Assert.True(popup.optionalPrice - afterOneSecond > afterOneSecond - 26);
		plus.SendMessage("OnPress", false);
		int released = popup.optionalPrice;
		// After release, a further second must leave the amount unchanged.
		Engine.RunFor(1f);
		Assert.Equal(released, popup.optionalPrice);
		Tap(popup, "CloseButton");
		Assert.False(popup.IsOpen);
	}
}
