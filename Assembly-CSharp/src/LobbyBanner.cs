using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyBanner : BannerBase {

	public GameObject m_tweenRoot;
	bool isShow = true;
	Coroutine m_delaySetData;

	public override void SetData()
	{
		List<GameBannerBase> BannerList = GameEventManager.GetLobbyBannerList();

		//이미지를 받아오지 못했을 떄 보이면 안됨. //이미지는 항상 받아서 오지만 혹시 모르니까
		if(BannerList.Count <= 0 ) 
		{
			m_delaySetData = StartCoroutine(delaySetData());
		}
		else
		{
			// The banners came (after their download): the wait for them is over.
			if (m_delaySetData != null)
				StopCoroutine(m_delaySetData);
			gameObject.SetActive(true);
			SetData( BannerList);
		}
	}

	IEnumerator delaySetData()
	{
		// Waits 3 seconds first, then checks every second until banners arrive; it never gives up.
		yield return new WaitForSeconds(3f);
		List<GameBannerBase> BannerList = null;
		//이미지를 받아오지 못했을 떄 보이면 안됨. //이미지는 항상 받아서 오지만 혹시 모르니까
		while (true) 
		{
			BannerList = GameEventManager.GetLobbyBannerList();
			if(BannerList.Count <= 0 ) yield return new WaitForSeconds(1f);
			else break;
		}
		
		gameObject.SetActive(true);
		SetData( BannerList);
	}

	public void OnClickShowHide()
	{
		UISprite spr = UIButton.current.gameObject.GetComponent<UISprite>();

		// The flag flips before the tween, so a second tap mid-slide reverses from the current
		// position.
		isShow = !isShow;

		Vector3 pos = m_tweenRoot.transform.localPosition;
		Vector3 to = Vector3.zero;
		if(isShow){
			to = new Vector3(0f, 0f, 0f);
		}
		else{
			// Hidden position slides the banner 290 units right; shown is the origin.
			to = new Vector3(290f, 0f, 0f);
		}
		UI_Tweener.TweenPos(m_tweenRoot, 0.5f, pos, to, () =>
		{
			// The arrow sprite flips only after the slide ends.
			if(isShow){
				spr.flip = UIBasicSprite.Flip.Horizontally;
			}
			else{
				spr.flip = UIBasicSprite.Flip.Nothing;
			}
		}, UITweener.Method.EaseIn);
	}
}
