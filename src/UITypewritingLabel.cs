/*
 * Reveals a label's text one character per PrintLag seconds, then calls an optional callback.
 * StopPrinting ends the reveal early, and the full text is still shown and the callback still
 * fires.
 */
using System;
using System.Collections;
using UnityEngine;

public class UITypewritingLabel : MonoBehaviour {
    public const float PrintLag = 0.03f;

    private bool _waitsPrinting = false;
    private UILabel _label;

    public void Awake() {
        _label = GetComponent<UILabel>();
        _label.text = string.Empty;
    }

    public bool IsPrinting() {
        return _waitsPrinting;
    }

    public bool StopPrinting() {
        // Stop printing and return true if printing is in process; return false otherwise
        if (_waitsPrinting) {
            _waitsPrinting = false;
            return true;
        }
        return false;
    }

    public void ShowText(string textToShow, Action onFinishPrinting) {
        // Stopping earlier coroutines means a replaced text's callback never runs.
        StopAllCoroutines();
        StartCoroutine(WaitAndShowText(textToShow, onFinishPrinting));
    }

    IEnumerator WaitAndShowText(string textToShow, Action onFinishPrinting) {
        var length = 0;
        _waitsPrinting = true;
        bool printingColor = false;
        while (length < textToShow.Length && _waitsPrinting) {
            _label.text = textToShow.Substring(0, length);
            // Characters from '[' through ']' add no delay, so bracketed spans such as NGUI colour
            // tags appear in one step; for example "Hi" takes two waits of 0.03.
            if (textToShow[length] == '[') {
                printingColor = true;
            }
            if (!printingColor) {
                yield return new WaitForSeconds(PrintLag);
            }
            if (textToShow[length] == ']') {
                printingColor = false;
            }
            length++;
        }
        _label.text = textToShow;
        _waitsPrinting = false;
        if (onFinishPrinting != null) {
            onFinishPrinting();
        }
    }
}
