/*
 * Creates one BossStageSlot per entry in EnemyDataManager's boss list, numbering them from 1, then
 * moves the coming-soon item after them. Each time the panel is shown, it pops in from 60% scale.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BossStageSlotManager : MonoBehaviour
{
    [SerializeField]
    private GameObject slotSrc;
    [SerializeField]
    private Transform parentTrans;
    [SerializeField]
    private Transform panelTrans;
    [SerializeField]
    private Transform comingSoonTrans;
    
    private void Awake()
    {
        List<BossStageData> bossDataList = EnemyDataManager.Instance.bossList;
        
        for(int i = 0; i < bossDataList.Count; i++)
        {
            GameObject src = Instantiate(slotSrc, parentTrans);
            BossStageSlot slot = src.GetComponent<BossStageSlot>();
            slot.index = i + 1;
            slot.SetBossSlot(EnemyDataManager.Instance.GetEnemyData(bossDataList[i].enemyId));
        }
        // Slots are added as the last children, so the coming-soon item is moved back to the end
        // afterwards.
        comingSoonTrans.SetAsLastSibling();
    }

    void OnEnable()
    {
        panelTrans.localScale = Vector3.one * 0.6f;
        // A 0.17-second OutBounce tween from 0.6 to full size.
        panelTrans.DOScale(1f, 0.17f).SetEase(Ease.OutBounce);
    }
}
