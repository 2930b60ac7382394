/*
 * Shows the player's displayed ruby count in a child Text, with thousands separators. The text is
 * rewritten only in frames where the value changed since the last LateUpdate; prevValue starts at
 * -1 so the first frame writes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubyText : MonoBehaviour
{

    private int prevValue = -1;
    private Text valueText;

    void Awake()
    {
        valueText = GetComponentInChildren<Text>();
    }

    void LateUpdate()
    {

        if (valueText == null)
            return;

        if (prevValue != PlayerInfo.Instance.SHOWRUBY)
        {
            valueText.text = PlayerInfo.Instance.SHOWRUBY.ToString("N0");
        }
        prevValue = PlayerInfo.Instance.SHOWRUBY;
    }
}
