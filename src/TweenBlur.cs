/*
 * Tweens screen effects on a camera object: each update interpolates blur iterations and spread
 * plus luminance, colour tint and additive darkening into Blur and ColorCorrectionComponent,
 * adding them on demand. Begin restarts any existing tween from the last sampled values, so a new
 * fade continues where the previous one stopped. Off plays the tween backwards and removes all
 * three components at its end; OffImmdiately removes them at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class TweenBlur : UITweener {
	public float from, to;
	public float luminanceTo;

	private float value,luminanceFrom=1.0f;
	private Vector3 colorTintFrom = Vector3.one;
	public Vector3 colorTintTo = Vector3.one;
	private Vector3 addDarkFrom = Vector3.zero;
	public Vector3 addDarkTo = Vector3.zero;
	private float lValue = 1.0f;
	private Vector3 lColorTint = Vector3.one;
	private Vector3 lAddDark = Vector3.zero;

	protected override void OnUpdate(float factor, bool isFinished) {
		// Linear blend of the blur level; from 0 to 8 at factor 0.5 gives 4, and the cast to
		// iterations truncates toward zero.
		value = from * (1f - factor) + to * factor;

		// At zero blur no Blur component is added, though an existing one keeps its last settings.
		if (value != 0f) {
			Blur _blur=NGUITools.AddMissingComponent<Blur> (gameObject);
			_blur.blurShader = Shader.Find("Hidden/BlurEffectConeTap");
			_blur.iterations = (int)value;
			_blur.blurSpread = 0.33f * factor;
		}
		ColorCorrectionComponent _color=NGUITools.AddMissingComponent<ColorCorrectionComponent> (gameObject);
		_color.colorCorrectionShader = Shader.Find ("Uno/ColorCorrection");
		lValue = Mathf.Lerp (luminanceFrom, luminanceTo, factor);
		_color.luminance = lValue;
		lColorTint = Vector3.Lerp (colorTintFrom, colorTintTo, factor);
		_color.colorTint = new Color (lColorTint.x,lColorTint.y,lColorTint.z);
		lAddDark = Vector3.Lerp (addDarkFrom, addDarkTo, factor);
		_color.darkAdd = new Color (lAddDark.x,lAddDark.y,lAddDark.z);
	}

	/// <summary>
	/// 动画结束时调用
	/// 使用完TweenBlur需要移除 1、Blur 2、ColorCorrectionComponent 3、TweenBlur 自身
	/// </summary>
	void onTweenFinished() {
		GameObject.Destroy (GetComponent<Blur> ());
		GameObject.Destroy (GetComponent<TweenBlur> ());
		GameObject.Destroy (GetComponent<ColorCorrectionComponent>());
	}
	//start 设置开始以及结束时的blur等级
	public static TweenBlur Begin (GameObject go,float duration, float blurLevel,Vector3 _colorTint, Vector3 _addDark, float tgtLuminous = 1.0f ) {
		// Sets the tint and dark ranges after the base overload, starting each from its last
		// sampled value so colour continues without a jump.
		TweenBlur _tweenBlur=Begin (go, duration, blurLevel, tgtLuminous);
		_tweenBlur.colorTintFrom = _tweenBlur.lColorTint;
		_tweenBlur.colorTintTo = _colorTint;
		_tweenBlur.addDarkFrom = _tweenBlur.lAddDark;
		_tweenBlur.addDarkTo = _addDark;
		return _tweenBlur;
	}
	public static TweenBlur Begin (GameObject go,float duration, float blurLevel, float tgtLuminous = 1.0f ) {
		if (go.GetComponent<Blur>() != null) {
			GameObject.Destroy (go.GetComponent<Blur> ());
		}
		if (go.GetComponent<TweenBlur>() != null) {
			TweenBlur _tween=go.GetComponent<TweenBlur>();
			// Kept and restarted by UITweener.Begin below (destroying it would take the restarted tween
			// too); drops callbacks such as the one Off sets, so the restarted tween does not fire them.
			_tween.onFinished = null;
			_tween.enabled = false;
		}
		if (go.GetComponent<ColorCorrectionComponent>() != null) {
			GameObject.Destroy (go.GetComponent<ColorCorrectionComponent>());
		}
		TweenBlur comp = UITweener.Begin<TweenBlur>(go, duration);
		comp.ignoreTimeScale = true;
		// Starts from the last sampled blur level (0 on a fresh component), so restarting mid-fade
		// continues smoothly.
		comp.from = comp.value;
		comp.to = blurLevel;
		comp.luminanceFrom = comp.lValue;
		comp.luminanceTo = tgtLuminous;
		// A non-positive duration jumps straight to the end values and stops the tween.
		if (duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
	public static TweenBlur Go(Camera _cam,float tgtLuminous = 1.0f){
		return TweenBlur.Begin(_cam.gameObject,0.25f, 8,tgtLuminous);
	}
	//off 移除的时候会以动画继续运行
	/// <summary>
	/// 移除Blur动画
	/// </summary>
	public static TweenBlur Off(Camera _cam){
		TweenBlur _tBlur= _cam.gameObject.GetComponent<TweenBlur> ();
		if (_tBlur == null) {
			return null;
		}
		// The finish callback is bound by method name, so onTweenFinished must keep that name; the
		// new list drops any other listeners.
		EventDelegate _ev = new EventDelegate (_tBlur, "onTweenFinished");
		_tBlur.onFinished =new List<EventDelegate>();
		EventDelegate.Set(_tBlur.onFinished,_ev);

		// Reversing drives factor back toward 0, fading each value to its start point before the
		// components are removed.
		_tBlur.PlayReverse ();
		return _tBlur;
	}
	/// <summary>
	/// 马上移除动画
	/// </summary>
	public static void OffImmdiately(Camera _cam) {
		TweenBlur _tBlur= _cam.gameObject.GetComponent<TweenBlur> ();
		if (_tBlur == null) {
			return;
		}
		GameObject.Destroy (_tBlur.gameObject.GetComponent<Blur> ());
		GameObject.Destroy (_tBlur.gameObject.GetComponent<TweenBlur> ());
		GameObject.Destroy (_tBlur.gameObject.GetComponent<ColorCorrectionComponent>());
	}
	/// <summary>
	/// 移除亮度调整相机
	/// </summary>
	public static void RemoveDark(Camera _cam ){
		if (_cam.gameObject.GetComponent<ColorCorrectionComponent>() != null) {
			GameObject.Destroy (_cam.gameObject.GetComponent<ColorCorrectionComponent>());
		}
	}
}
