/*
 * Shows one channel row: name with channel id, a load icon from the user ratio and a selected
 * background; clicking selects it in PopChannelList and changes channel.
 */
using UnityEngine;

public class ChannelSlot : MonoBehaviour {
	
	public UILabel _title;
	public UISprite _sprState;
	
	[HideInInspector]
	public PopChannelList.ChannelInfo _info;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnDestroy() {

	}
	

	
	public void setSelect(bool isSelect)
	{
		if(isSelect)
			GetComponent<UISprite>().spriteName = "bg_channe_me";
		else
			GetComponent<UISprite>().spriteName = "bg_channel";	
	}
	

	public void setData(PopChannelList.ChannelInfo info)
	{
		_info = info;
		
		setSelect(false);
		
		_title.text = _info.name;
		// 0~1
		int max = _info.max_count;
		int count = _info.count;
		// Thresholds: 90 of 100 gives icon_ch3, 50 gives icon_ch2, exactly 40 gives icon_ch1. With
		// max_count 0, a positive count gives infinity and icon_ch3.
		float per = (float)count/(float)max;

		_title.text += "(" + _info.ch_id + ")";

		if (per > 0.8f)
			_sprState.spriteName = "icon_ch3";
		else if (per > 0.4f)
			_sprState.spriteName = "icon_ch2";
		else 		// 0.0f ~ 0.39f
			_sprState.spriteName = "icon_ch1";
	}
	
	public void onClick() {
		PopChannelList p = UI_Utill.GetComponentFromRoot<PopChannelList>();
		p.SetSelected(this);
		p.ChangeChannel();
	}
}
