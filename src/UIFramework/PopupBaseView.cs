/*
 * Base context and view for popups. The context raises a close event that fires once per
 * subscription. The view shifts its widget depths on init, plays a scale-in tween on show, and
 * listens for Escape at ePopup priority, the highest situation level, only between OpenView and
 * CloseView.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Valdemex.Util;
using GallaNix;

namespace UIFramework
{
	public class PopupBaseContext : BaseContext
	{
		public delegate void ClosePopup(PopupBaseContext _context, eUIViewName _closePopupName);
		public event ClosePopup OnClosePopup;

		private int m_popupPriority = 0;
		public int PopupPriority
		{
			get{ return m_popupPriority; }
			set{ m_popupPriority = value; }
		}

		/// <summary>
		/// The event is cleared after it fires, so each subscriber is notified at most once. Later
		/// calls do nothing until someone subscribes again.
		/// </summary>
		public virtual void ClosePopupMe()
		{
			if (OnClosePopup != null)
			{
				OnClosePopup(this, ViewName);
				OnClosePopup = null;
			}
		}

		/// <summary>
		/// The base does nothing. Subclasses fill in title, content, buttons and callbacks.
		/// </summary>
		public virtual void DynamicSetCustomPopup (string _title, string _content, string _confirmBtn, string _CancelBtn, System.Action _confirmCb, System.Action _cancelCb)
		{

		}

	}

	public class PopupBaseView<T> : BaseView<T> where T : PopupBaseContext
	{
        protected Tweener tweener = null;

		private Vector3 m_customScale = new Vector3(1f, 1f, 1f);
		protected Vector3 CutomSacle
		{
			get{ return m_customScale; }
			set{ m_customScale = value; }
		}
			
		public override void InitView (eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera, AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

			// The view's depth offset is added to every descendant UIWidget. For example, depth 3
			// with _depth 5 becomes 8. The step is additive, so running it twice would shift the
			// depths twice.
			addAllChildrenDepth(this.gameObject.transform, _depth);
		}

		public override void OpenView ()
		{
			base.OpenView();

			registerEscapeListener();
		}

		public override void CloseView ()
		{
			// Escape is unregistered before the base close, the reverse of OpenView.
			unregisterEscapeListener();

			base.CloseView();
		}
			
		private void addAllChildrenDepth(Transform _transform, int _depth)
		{
			foreach (Transform childTransform  in _transform)
			{
				UIWidget widget = childTransform.GetComponent<UIWidget>();
				
				if (null != widget)
				{
					widget.depth += _depth;
				}
				
				addAllChildrenDepth(childTransform, _depth);
			}
		}

		public override void OnShow () 
		{
			base.OnShow();

            showWithAni();
		}

        protected virtual void showWithAni()
        {
            showWithAni(this.transform);
        }

        protected void showWithAni(Transform _transform)
        {
            // The null check on tweener stops a second show tween while one is still running.
            // onShowCompleted clears it again.
            if(tweener == null && null != _transform)
            {
                UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.ePopOut);

                // From animates from a scale of 0.3 to the current scale over 0.2 s, with an
                // overshoot. Time-scale-independent update keeps the tween running when
                // Time.timeScale is 0.
                tweener = HOTween.From(_transform, 0.2f,
                    new TweenParms().
                        Prop("localScale", new Vector3(0.3f, 0.3f, 0.3f)).
                        Ease(EaseType.EaseOutBack).
                        UpdateType(UpdateType.TimeScaleIndependentUpdate).
                        OnComplete(onShowCompleted));
            }
        }

        protected virtual void onShowCompleted()
        {
            tweener = null;
        }

        protected virtual void registerEscapeListener ()
		{
            // TryAdd avoids a second entry if OpenView runs twice.
            SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape, (int)KeypadInputManager.KeypadInputSituation.ePopup);
		}

		protected virtual void unregisterEscapeListener ()
        {
            SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape, (int)KeypadInputManager.KeypadInputSituation.ePopup);
		}

		/// <summary>
		/// Receives true on Escape down and false on up, while this popup is the highest-priority
		/// Escape listener.
		/// </summary>
		protected virtual void inputEscape(bool _isInputDown)
		{
		}

	}
}
