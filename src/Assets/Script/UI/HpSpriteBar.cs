/*
 * Draws a world-space health bar from two sized sprites. The bottom one stays at full width, and
 * the top one shrinks and shifts with the ratio so its left edge stays put. SetParent either makes
 * the bar a child of a transform or, with isLocal false, has LateUpdate follow that transform at
 * the offset captured when SetParent ran. SetFillAmount reads the width and offset that SetScale
 * leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpSpriteBar : MonoBehaviour
{
    [SerializeField] private SpriteRenderer bottomSprite;
    [SerializeField] private Transform topTrans;
    [SerializeField] private SpriteRenderer topSprite;

    private float offsetPosX;
    private float prevWidth;

    private Transform parentTrans;

    private Vector3 prevPos;
    private Vector3 offSet;

    private void Awake()
    {
        prevWidth = bottomSprite.size.x;
    }
    private void LateUpdate()
    {
        if (parentTrans == null)
        {
            return;
        }

        if (parentTrans.position != prevPos)
        {
            transform.position = parentTrans.position - offSet;
        }

        prevPos = parentTrans.position;
    }

    public void SetScale(float scale = 1)
    {
        if (scale == 1)
        {
            return;
        }

        // Any scale other than 1 doubles the width. For example, width 1 becomes 2 with an offset
        // of 0.5, so the left edge stays at -0.5.
        prevWidth = prevWidth * 2;

        offsetPosX = prevWidth / 4;

        bottomSprite.transform.localPosition = new Vector3(offsetPosX, 0f, -0.5f);
        topTrans.localPosition = new Vector3(offsetPosX, 0f, -1f);
        Vector2 topSprSize = topSprite.size;
        topSprSize.x = prevWidth;
        topSprite.size = topSprSize;
        bottomSprite.size = topSprSize;


    }



    public void SetFillAmount(float ratio)
    {
        // With width 2, offset 0.5 and ratio 0.25, the top sprite is 0.5 wide at x = 0.5 - 0.75 =
        // -0.25, so its left edge remains at -0.5.
        float minusValue = prevWidth * (1 - ratio);

        Vector3 newTopTransformLocalPos = topTrans.localPosition;
        newTopTransformLocalPos.x = offsetPosX + (minusValue * -0.5f);
        topTrans.localPosition = newTopTransformLocalPos;

        Vector2 newTopSize = topSprite.size;
        newTopSize.x = prevWidth * ratio;
        topSprite.size = newTopSize;
    }

    public void SetParent(Transform trans, bool isLocal = true)
    {
        if (!isLocal)
        {
            parentTrans = trans;
            offSet = parentTrans.position - transform.position;
        }
        else
        {
            transform.SetParent(trans);
        }
    }

    public void SetPosition(Vector3 worldPos)
    {
        transform.position = worldPos;
    }
}
