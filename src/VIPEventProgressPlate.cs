/*
 * A marker on the event's progress bar that shows one goal value and a stick that can be switched
 * on or off; the event screen sets its horizontal position and reads its width to keep
 * neighbouring markers apart.
 */
using UnityEngine;

public class VIPEventProgressPlate : MonoBehaviour
{
    private int _goal;
    private UILabel _goalLabel;
    private GameObject _goalStick;

    public int goal
    {
        get
        {
            return _goal;
        }
    }

    public float width
    {
        get
        {
            // The width is the rendered size of the goal text, so it grows with the number of
            // digits.
            return UIUtil.GetTextSize(_goalLabel).x;
        }
    }

    public float position
    {
        get
        {
            return this.transform.localPosition.x;
        }
        set
        {
            // Setting the position also resets the local y and z to zero.
            this.transform.localPosition = value * Vector3.right;
        }
    }

    public bool stickState
    {
        set
        {
            _goalStick.SetActive(value);
        }
    }

    public void Init(int goal)
    {
        _goal = goal;
        _goalLabel.text = goal.ToString();
    }

    protected virtual void Awake()
    {
        _goalLabel = Util.FindComponentInChilds<UILabel>(transform, "Label");
        _goalStick = transform.Find("Stick").gameObject;
    }
}
