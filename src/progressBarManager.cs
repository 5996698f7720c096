/*
 * Drives an NGUI UIProgressBar on the same object as a stepped setting. When the delegates are
 * set, changes go out through Evt_SetValueToServer and the bar then shows what
 * Evt_GetValueFromServer returns; without them the bar changes locally. Step buttons move by
 * 1/(numberOfSteps - 1). Clicks and drags snap the pointer position to a step and also send it
 * over the network. A child UILabel shows the value as a percentage.
 */
using UnityEngine;
using System;

[ExecuteInEditMode()]
public class progressBarManager : MonoBehaviour {

	private Camera m_renderCamera;
	private const float DEFAULT_VALUE_LOCAL = 1f;
	public delegate void SetValueDelegate(float _value);
	public SetValueDelegate Evt_SetValueToServer;
	public delegate float GetValueDelegate();
	public GetValueDelegate Evt_GetValueFromServer;
	public delegate void SetDefaultDelegate();
	public SetDefaultDelegate Evt_SetDefaultToServer;
	public Func<bool> Evt_IsDefault;
	public System.Action Evt_OnValueChangedByPlayer;
	
	void Start () {
		initilize ();
	}

	/// <summary>
	/// The camera depends on MenuManager.OpenFrom. If MenuManager.Instance is null or OpenFrom is
	/// neither value, m_renderCamera stays null, and OnClick needs it.
	/// </summary>
	void initilize(){
		if(Evt_GetValueFromServer != null){
			UIProgressBar _progressBar = GetComponent<UIProgressBar> ();
			_progressBar.value = Evt_GetValueFromServer ();
			
			UILabel _progressBarLabel = gameObject.GetComponentInChildren<UILabel> ();
			if (_progressBarLabel != null) {
				// Shows the 0..1 value as a rounded percentage, e.g. 0.3 becomes 30.
				_progressBarLabel.text = Math.Round(_progressBar.value*100).ToString();
			}
		}

		if(GallaNix.MenuManager.Instance != null){
			if(GallaNix.MenuManager.OpenFrom == GallaNix.MenuManager.EOpenFrom.MainMenu)
			{
				m_renderCamera = GameObject.FindGameObjectWithTag ("MainCamera").transform.GetComponent<Camera>();
			}
			else if(GallaNix.MenuManager.OpenFrom == GallaNix.MenuManager.EOpenFrom.PauseMenu)
			{
				m_renderCamera = GameObject.FindGameObjectWithTag ("PauseMenuCamera").transform.GetComponent<Camera>();
			}
		}
	}

	[ContextMenu("increaseValue")]
	public void increaseValue(){
		UIProgressBar _progressBar = GetComponent<UIProgressBar> ();

		if (_progressBar != null && _progressBar.value < 1f) {
			if(Evt_SetValueToServer == null || Evt_GetValueFromServer == null){
				// The step is 1/(numberOfSteps - 1), e.g. 0.1 for 11 steps, so numberOfSteps must
				// be at least 2.
				_progressBar.value += 1f / (_progressBar.numberOfSteps - 1);
			}else{
				// Both delegates are needed, because the bar adopts whatever value comes back
				// rather than the one proposed.
				Evt_SetValueToServer (_progressBar.value + 1f / (_progressBar.numberOfSteps - 1));
				_progressBar.value = Evt_GetValueFromServer ();
			}

			UILabel _progressBarLabel = gameObject.GetComponentInChildren<UILabel> ();
			if (_progressBarLabel != null) {
				_progressBarLabel.text = Math.Round(_progressBar.value*100).ToString();
			}
			if(Evt_OnValueChangedByPlayer != null){
				Evt_OnValueChangedByPlayer();
			}
		}
	}

	[ContextMenu("decreaseValue")]
	public void decreaseValue(){
		UIProgressBar _progressBar = GetComponent<UIProgressBar> ();

		if (_progressBar != null && _progressBar.value > 0f) {
			if(Evt_SetValueToServer == null || Evt_GetValueFromServer == null){
				_progressBar.value -= 1f / (_progressBar.numberOfSteps - 1);
			}else{
				Evt_SetValueToServer (_progressBar.value - 1f / (_progressBar.numberOfSteps - 1));
				_progressBar.value = Evt_GetValueFromServer ();
			}
			
			UILabel _progressBarLabel = gameObject.GetComponentInChildren<UILabel> ();
			if (_progressBarLabel != null) {
				_progressBarLabel.text = Math.Round(_progressBar.value*100).ToString();
			}
			
			if(Evt_OnValueChangedByPlayer != null){
				Evt_OnValueChangedByPlayer();
			}
		}
	}

	[ContextMenu("SetDefault")]
	public void SetDefault(){
		UIProgressBar _progressBar = GetComponent<UIProgressBar> ();

		if (_progressBar != null) {
			if(Evt_SetDefaultToServer == null || Evt_GetValueFromServer == null){
				// Without the delegates, the local default is a full bar.
				_progressBar.value = DEFAULT_VALUE_LOCAL;
			}else{
				Evt_SetDefaultToServer();
				_progressBar.value = Evt_GetValueFromServer ();
			}

			UILabel _progressBarLabel = gameObject.GetComponentInChildren<UILabel> ();
			if (_progressBarLabel != null) {
				_progressBarLabel.text = Math.Round(_progressBar.value*100).ToString();
			}
		}
	}

	public float getComponentValue(){
		UIProgressBar _progressBar = GetComponent<UIProgressBar> ();

		if (_progressBar != null) {
			return _progressBar.value;
		}

		return 0f;
	}

	public void setComponentValue(float _value){
		UIProgressBar _progressBar = GetComponent<UIProgressBar> ();

		if (_progressBar != null) {
			_progressBar.value = _value;
		}		
	}

	public void updateComponentValue(){
		UIProgressBar _progressBar = GetComponent<UIProgressBar> ();
		
		if (_progressBar != null) {
			UILabel _progressBarLabel = gameObject.GetComponentInChildren<UILabel> ();
			if (_progressBarLabel != null) {
				_progressBarLabel.text = Math.Round(_progressBar.value*100).ToString();
			}
		}
	}

	// 用户点击或者拖动 ProgressBar 都会触发此方法
	public void OnClick()
	{
		BoxCollider _bc = GetComponent<BoxCollider> ();
		
		// The screen-pixel corners of the collider bounds give the bar's horizontal extent, which
		// is matched against the x of the last NGUI pointer event.
		Vector3 _max = m_renderCamera.WorldToScreenPoint (_bc.bounds.max);
		Vector3 _min = m_renderCamera.WorldToScreenPoint (_bc.bounds.min);

		UIProgressBar _target = GetComponent<UIProgressBar> ();

		// 屏幕点击的地方的世界坐标 / progressbar的总宽度 = 屏幕点击的地方在progressbar上的比例
		float _value = ((UICamera.lastEventPosition.x - _min.x) / (_max.x - _min.x));
		// 屏幕点击的地方的世界坐标 / progressbar百分比的比例（10个可能值的比例） = 当前progressbar的有效选值

		_value = Mathf.Ceil (_value * (_target.numberOfSteps -1) ) / (_target.numberOfSteps -1);

		// The value is rounded up to a step and then floored at 0. With 11 steps, a click 37%
		// along gives ceil(3.7)/10 = 0.4, and a click left of the bar gives 0.
		_value = Mathf.Max(0, _value);

		_target.value = _value;

		// 设置value同步到服务器
		if(Evt_SetValueToServer != null){
			// The server gets _target.value, while the network message below carries _value.
			Evt_SetValueToServer(_target.value);
		}

		if(Evt_OnValueChangedByPlayer != null){
			Evt_OnValueChangedByPlayer();
		}
		
		// 创建消息传送
		GallaNix.PL_MessageHelpOption _data = new GallaNix.PL_MessageHelpOption ();
		
		_data.CurrentOperateObjName = this.transform.parent.gameObject.name;
		_data.CurrentProgressBarValue = _value;
		
		// Sends the parent's name and the value so other players can update the same bar.
		Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.SendData ((UInt16)GallaNix.MessageId.ClickHelpOption, _data);
	}

	// 滑动的时候如果比较快的话不能实时获取数据，因此需要单独判定
	public void OnDrag(Vector2 _delta)
	{
		// Reuses the click path, so each drag event recomputes the value from the pointer and
		// sends another network message.
		OnClick ();
	}

	// 界面切换后或者键盘移动光标后，刷新一下进度条的值
	public void Refresh(float _newValue)
	{
		// Pushes the value to the server and fires the change event like a player edit, but leaves
		// the label alone; updateComponentValue refreshes it.
		UIProgressBar _target = GetComponent<UIProgressBar> ();
		_target.value = _newValue;
		
		// 设置value同步到服务器
		if(Evt_SetValueToServer != null){
			Evt_SetValueToServer (_target.value);
		}
		
		if(Evt_OnValueChangedByPlayer != null){
			Evt_OnValueChangedByPlayer();
		}
	}

}
