/*
 * Passes text and colour to a legacy UI Text, a TextMeshPro, or both, whichever are present.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MessageText : MonoBehaviour {
    [SerializeField]
    Text myText;
    [SerializeField]
    TextMeshPro tmText;

    void Awake () {
        // An unassigned Text is looked for on this object, then its children, then its parents; a
        // found one gets the current language font.
        if (myText == null) {
            myText = GetComponent<Text> ();
            if (myText == null) {
                myText = GetComponentInChildren<Text> ();
                if (myText == null) {
                    myText = GetComponentInParent<Text> ();
                }
            }
        }

        if (myText != null) {
            myText.font = LanguageManager.instance.getLanguageFont ();
        }
        
    }

    public void SetText (string text) {

        // Both targets can be set, and each one present is updated.
        if (tmText) {
            tmText.text = text;
        }

        if (myText) {
            myText.text = text;
        }

    }

    public void SetColor (Color color) {
        if (tmText) {
            tmText.color = color;
        }
        if (myText) {
            myText.color = color;
        }
    }
}
