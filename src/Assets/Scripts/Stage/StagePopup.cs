/*
 * Fills the stage-select grid once at Awake with a slot for every fifth stage (1, 6, 11, and so
 * on) and unlocks those at or below the player's best stage plus one. Each time it opens, the
 * panel pops in from 60% scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StagePopup : MonoBehaviour
{
    [SerializeField]
    private GameObject numSrc;
    [SerializeField]
    private Transform contentTrans;
    [SerializeField]
    private Transform centerTrans;
    [SerializeField]
    private TouchCheck touchCheck;
    [SerializeField]
    private Transform panelTrans;
    private List<Transform> numList = new List<Transform>();
    

    Dictionary<Transform, int> numDic = new Dictionary<Transform, int>();

    private void Awake()
    {
        int per = 5;
        int myHighNum = (int)PlayerInfo.Instance.myData.bestStage;
        // Makes at least 20 slots, covering stages 1 to 96, and more as the best stage grows. For
        // example, a bestStage of 137 gives 137/5+2 = 29 slots, up to stage 141.
        int _count = Mathf.Max(myHighNum / per + 2, 100 / per);
        for (int i = 0; i < _count; ++i)
        {
            GameObject src = Instantiate(numSrc, contentTrans);
            StageSlot slot = src.GetComponent<StageSlot>();
            int num = i * per + 1;
            slot.SetNum(num);
            // With a bestStage of 137, stage 136 unlocks (136 <= 138) and 141 stays locked.
            if (num <= myHighNum + 1)
            {
                slot.SetActive(true);
            }
            else
            {
                slot.SetActive(false);
            }
        }
    }
    void OnEnable()
    {
        panelTrans.localScale = Vector3.one * 0.6f;
        panelTrans.DOScale(1f, 0.17f).SetEase(Ease.OutBounce);
    }
}
