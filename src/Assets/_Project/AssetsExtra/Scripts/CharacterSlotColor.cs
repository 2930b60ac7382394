/*
 * Tints every assigned Image and Text with one colour and switches an outline glow by playing the
 * Animator states "Active" or "InActive".
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSlotColor : MonoBehaviour
{
    [SerializeField]
    private Text[] texts;

    [SerializeField]
    private Image[] images;


    public Animator anim;

    private void Awake()
    {
        // Falls back to the first Animator on this object or its children; if none is found, the
        // glow methods do nothing.
        if (anim == null)
        {
            anim = GetComponentInChildren<Animator>();
        }
    }

    public void SetColor(Color color)
    {
        foreach (var item in images)
        {
            item.color = color;
        }
        foreach (var item in texts)
        {
            item.color = color;
        }
    }

    public void OutLineGlowOn()
    {
        if (anim) anim.Play("Active");
    }

    public void OutLineGlowOff()
    {
        if (anim) anim.Play("InActive");
    }
}
