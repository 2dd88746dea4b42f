/// <summary>
/// A popup's title. Child: Label.
/// </summary>
public class UIPopupTitle : NUIElement
{
	public UILabel label;

	private void Awake()
	{
		GetComponent(ref label, "Label");
	}

	/// <summary>
	/// The text at a font size.
	/// </summary>
	public void SetText(string text, int size)
	{
		label.text = text;
		label.transform.localScale = new UnityEngine.Vector3(size, size, 1f);
	}

	public void SetAlpha(float alpha)
	{
		label.alpha = alpha;
	}
}
