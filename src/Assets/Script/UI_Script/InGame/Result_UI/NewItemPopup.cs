    /*
     * Shows a weapon reward while pausing the game, and on equip swaps the player's weapon, resets
     * its durability, saves and refreshes the status UI. Tweens use unscaled time, so they still
     * play while time is paused.
     */
    using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewItemPopup : MonoBehaviour
{
	[SerializeField] private CanvasGroup	canvasGroup;
	[SerializeField] private Image			iconImage;
	[SerializeField] private Text			itemNameText;
	[SerializeField] private Transform		panelTrans;


	WeaponData	myData;



	void	OnEnable()
	{
		canvasGroup.alpha = 0;
		canvasGroup.DOFade(1, 0.2f).SetUpdate(true);
		panelTrans.localScale = Vector3.one * 0.7f;
		// SetUpdate(true) runs the tween on unscaled time, which is needed because timeScale
		// becomes 0 next.
		panelTrans.DOScale(1, 0.2f).SetEase(Ease.OutBounce).SetUpdate(true);
		Time.timeScale = 0;
		UIGameManager.Instance.TouchBlockOff();
	}

	void	OnDisable()
	{
		// Time resumes whenever the popup deactivates, including after the fade in Close.
		Time.timeScale = 1;
		if (GameLogic.Instance.isGameClear)
			UIGameManager.Instance.TouchBlockOff();
	}




	//----------- 현재 아이템 정보 세팅
	public void	SetItem(EWeapon id)
	{
		myData = WeaponDataManager.Instance.GetWeaponData(id);
		// Only the first icon is used, and an empty array leaves the previous sprite in place.
		if (myData.icon.Length > 0)
			iconImage.sprite = myData.icon[0];
		if (itemNameText)
			itemNameText.font = LanguageManager.instance.getLanguageFont();
		if (itemNameText)
			itemNameText.text = LanguageManager.instance.translate(myData.name);
	}
	



	//----------- [이 아이템 장착하기 버튼]
	public void	EquipThisItem()
	{
    BallBase player0 = GameLogic.Instance.player[0];
		// The held weapon is removed before the new one is added.
		if (PlayerInfo.Instance.myData.myItem != EWeapon.NONE)
    {
			player0.TryRemoveWeapon(PlayerInfo.Instance.myData.myItem);
    }

    player0.TryAddWeapon(myData.id);

		PlayerInfo.Instance.myData.myItem = myData.id;
		PlayerInfo.Instance.myData.itemDurabilityTime = ConstValue.durabilityMax;
		PlayerInfo.Instance.SaveData();
		UIGameManager.Instance.status[0].SetItemSlot(WeaponDataManager.Instance.GetWeaponData(myData.id));
		// Durability was just set to the maximum, so the fill ratio is 1.
		UIGameManager.Instance.status[0].SetItemDurabilityFillAmount((int)PlayerInfo.Instance.myData.itemDurabilityTime / (float)ConstValue.durabilityMax);

		Close();
	}




	//----------- 팝업 닫기
	public void	Close()
	{
		// SetActive(false) triggers OnDisable only after the fade, so the game stays paused until
		// then.
		canvasGroup.DOFade(0, 0.3f).SetUpdate(true).OnComplete(() =>
		{
			gameObject.SetActive(false);	
		});
	}
}
