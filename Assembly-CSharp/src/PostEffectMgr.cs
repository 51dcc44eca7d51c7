/*
 * Static helpers that turn camera image effects on and off for the cameras held by
 * PlayerControlManager. The twirl effect is added to the current camera on first use and then
 * driven by a tween. Motion blur and grayscale go through the generic PostEffectOn and
 * PostEffectOff helpers, and grayscale is applied to both the battle and main cameras.
 */
using UnityEngine;
using System;

public partial class PostEffectMgr : MonoBehaviour
{
	public PostEffectMgr ()
	{
	}
	
	/// <summary>
	/// Returns null without starting anything when there is no current camera.
	/// </summary>
	public static TELSAVANTweenNum PostEffectTwirl(bool reverse = false, float fSec = 0.7f, System.Action onEnd = null)
	{
		TELSAVANTweenNum tweenNum = null;
		
		if(PlayerControlManager.CurCamera != null)
		{
			TwirlEffect te = null;
			GameObject go = PlayerControlManager.CurCamera;
			te = go.GetComponent<TwirlEffect>();
			
			// Shader and radius are only set when the component is first added; later calls just
			// re-enable the existing component.
			if(te == null)
			{
				te = go.AddComponent<TwirlEffect>();
				te.shader = Shader.Find("TELSAVAN/Twirl Effect Shader");
			 	te.radius.x = 0.6f;			
				te.radius.y = 0.6f;	
			}
			else
			{
				te.enabled = true;	
			}
			
			
			// The tween runs from 0 to 1 over fSec. The angle goes from 0 to 180 degrees, or from
			// 180 to 360 when reverse is set, so val 0.5 gives 90 or 270. onEnd fires only when
			// the callback sees val exactly 1.
			tweenNum = TELSAVANTweenNum.Begin(go, fSec, 0f, 1f);
			tweenNum.method = TELSAVANTweener.Method.EaseIn;
			tweenNum.AddCallback(delegate(float val)
			{
				if (reverse)
				{
			    	te.angle = 180f + 180f*val;
				}
				else
				{
			    	te.angle = 180f*val;
				}
				
				if(val == 1f)
				if(onEnd != null)
					onEnd();
			});
		}
		
		return tweenNum;
	}
	
	public static void PostEffectTwirlOff()
	{
		PostEffectOff<TwirlEffect>(PlayerControlManager.CurCamera);
	}
	
	public static void PostEffectMotionBlurOn()
	{
		MotionBlur mb = PostEffectOn<MotionBlur>(PlayerControlManager.CurCamera, "Hidden/MotionBlur");
		
		if(mb != null)
		{
			mb.blurAmount = 1.0f;
		}
	}
	
	public static void PostEffectMotionBlurOff()
	{
		PostEffectOff<MotionBlur>(PlayerControlManager.CurCamera);
	}
	
	public static void PostEffectGrayscaleOn()
	{
		PostEffectOn<GrayscaleEffect>(PlayerControlManager.BattleCamera, "TELSAVAN/Grayscale Effect");
		PostEffectOn<GrayscaleEffect>(PlayerControlManager.MainCamera, "TELSAVAN/Grayscale Effect");
	}
	
	public static void PostEffectGrayscaleOff()
	{
		PostEffectOff<GrayscaleEffect>(PlayerControlManager.BattleCamera);
		PostEffectOff<GrayscaleEffect>(PlayerControlManager.MainCamera);
	}
}
