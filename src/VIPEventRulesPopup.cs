/*
 * A popup opened from the event screen's details button; Awake only wires its close button to
 * Close.
 */
using UnityEngine;

public class VIPEventRulesPopup : NUIPopup
{
    public static VIPEventRulesPopup Open()
    {
        return NUIWindow.Open<VIPEventRulesPopup>();
    }

    protected virtual void Awake()
    {
        var closeButton = Util.FindComponentInChilds<UIBaseButton>(this.transform, "CloseButton");
        closeButton.onClick = () => Close();
    }
}
