/*
 * One flying reward icon: enabling it pops it in from 0.3 scale, and SetTarget later flies it to a
 * counter transform. The flight follows an AnimationCurve and shrinks the icon as it goes. On
 * arrival it plays a sound, bumps the target's scale and destroys itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GetSlot : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;

    public RectTransform rectTransform;

    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private Sprite goldSprite;

    [SerializeField]
    private Sprite rubySprite;

    public AnimationCurve curve;

    private Transform targetTrans;

    private void Awake()
    {
        transform = GetComponent<Transform>();
        rectTransform = transform as RectTransform;
    }

    private void OnEnable()
    {
        transform.localScale = Vector3.one * 0.3f;
        transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
    }

    public void SetRuby()
    {
        iconImage.sprite = rubySprite;
    }

    public void SetGold()
    {
        iconImage.sprite = goldSprite;
    }

    public void SetTarget(Transform targetTrans, float delay)
    {
        this.targetTrans = targetTrans;

        StartCoroutine(Move(delay));
    }

    private IEnumerator Move(float delay)
    {
        // A random ±0.2 s is added to the given delay, so icons in one wave leave at staggered
        // times.
        yield return new WaitForSeconds(Random.Range(delay-0.2f, delay+0.2f));

        float totaltime = 0f;
        float duration = Random.Range(0.2f, 0.6f);

        Vector3 startPos = transform.position;
        // The target position is captured once, so later movement of the target is not followed.
        Vector3 endPos = targetTrans.position;

        while (true)
        {
            totaltime += Time.deltaTime;

            float ratio = totaltime / duration;
            // The curve maps linear time to travel progress. Scale is 1 minus that progress, so
            // the icon vanishes at arrival if the curve ends at 1.
            float realRatio = curve.Evaluate(ratio);
            Vector3 pos = Vector3.Lerp(startPos, endPos, realRatio);
            transform.localScale = Vector3.one * (1f - realRatio);

            transform.position = pos;

            if (ratio >= 1f)
            {
                break;
            }

            yield return null;
        }

        AudioManager.Instance.PlaySFX("ui_money_increase");
        // The running tween is killed first, so overlapping arrivals restart the bump from 0.85
        // instead of stacking.
        targetTrans.DOKill();
        targetTrans.localScale = Vector3.one * 0.85f;
        targetTrans.DOScale(1f, 0.2f).SetEase(Ease.OutBack);

        Destroy(gameObject);
    }
}
