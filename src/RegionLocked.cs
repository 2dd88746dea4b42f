/*
 * Shows a region-locked message: Awake finds the child label and Init sets its text.
 */
using UnityEngine;

public class RegionLocked : MonoBehaviour
{
    private UILabel _regionLockedLabel;

    private void Awake()
    {
        this.GetComponent(ref _regionLockedLabel, "RegionLockedLabel");
    }

    public void Init(string text)
    {
        _regionLockedLabel.text = text;
    }
}
