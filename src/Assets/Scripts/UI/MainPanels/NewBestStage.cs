/*
 * Slides a new-best-stage banner in from the right, flies ruby icons to a target, then slides the
 * banner back out. Open starts the slide, GenerateRuby runs once the banner lands, and Close is
 * invoked 1.5 seconds after Open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewBestStage : MonoBehaviour
{
    [SerializeField]
    GameObject rubyObj;
    [SerializeField]
    Transform genPosTrans;
    [SerializeField]
    Transform targetTrans;

    RectTransform myRectTrans;

    [SerializeField]
    Text stageText;

    private void Awake()
    {
        myRectTrans = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        Vector2 pos = myRectTrans.anchoredPosition;
        // Each enable places the banner 350 units to the right, the same x that Close returns to,
        // so every Open slides in from off position.
        pos.x = 350;
        myRectTrans.anchoredPosition = pos;
    }

    public void GenerateRuby(int count)
    {
        StartCoroutine(Gen(count));
    }

    IEnumerator Gen(int count)
    {
        float duration = 0.2f;
        // Spreads the spawns across 0.2 seconds; for example, 6 rubies spawn about 0.033 seconds
        // apart.
        float interval = duration / count;
        WaitForSeconds wait = new WaitForSeconds(interval);
        // The ruby reward is granted once, before the loop, separately from the icons spawned.
        PlayerInfo.Instance.AddRuby(6, true, 1.1f, 0.5f);

        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(rubyObj, genPosTrans.position, Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)), transform);
            RubyGoTarget ruby = obj.GetComponent<RubyGoTarget>();
            ruby.GoTarget(targetTrans);
            yield return wait;
        }
    }

    public void SetStageNum(int num)
    {
        stageText.text = string.Format("NEW BEST\nSTAGE {0}", num);
    }

    public void Open()
    {
        myRectTrans.DOAnchorPosX(0, 0.3f).SetEase(Ease.OutCirc).OnComplete(() => { GenerateRuby(6); });
        Invoke("Close", 1.5f);
    }

    public void Close()
    {
        myRectTrans.DOAnchorPosX(350, 0.4f).SetEase(Ease.OutCirc);
    }
}
