using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Tells that the player lacks a currency for a purchase. Children: Message (UILabel), Image
/// (UITexture, the item's picture when given), CloseButton.
/// </summary>
public class NotEnoughMoneyPopup : NUIPopup
{
	private UILabel _message;
	private UITexture _image;

	public string currency { get; private set; }

	public int amount { get; private set; }

	public static NotEnoughMoneyPopup Open()
	{
		return Open<NotEnoughMoneyPopup>();
	}

	private void Awake()
	{
		GetComponent(ref _message, "Message");
		GetComponent(ref _image, "Image");
		Util.FindComponentInChilds<UIBaseButton>(transform, "CloseButton").onClick = Close;
	}

	public void Init(Texture itemTexture, string currency, int amount)
	{
		this.currency = currency;
		this.amount = amount;
		_image.mainTexture = itemTexture;
		_message.text = Strings.GetStringFormat("NOT ENOUGH {0}: {1} NEEDED", currency.ToUpper(), amount);
	}
}
