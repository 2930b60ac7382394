/*
 * Each time the object is enabled, gives the SpriteRenderer on it or on a child a random sprite
 * from spriteList.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] spriteList;

    SpriteRenderer mySpriteRenderer;

    void Awake()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        if (mySpriteRenderer == null)
            mySpriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    void OnEnable()
    {
        if(spriteList.Length > 0)
        {
            // The int overload excludes the upper bound, so the index runs from 0 to Length - 1;
            // an empty list keeps the current sprite.
            int randomIndex = Random.Range(0, spriteList.Length);

            mySpriteRenderer.sprite = spriteList[randomIndex];
        }
    }
}
