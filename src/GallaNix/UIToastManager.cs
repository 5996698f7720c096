/*
 * Shows toast messages one at a time from a queue. Show adds the text to a FIFO queue, skipping
 * text already waiting there. If the toast parent is inactive, Show activates it and starts a
 * display cycle. Each cycle runs a coroutine that slides the toast view in, waits, slides it back,
 * waits again, then shows the next queued message or hides the parent. The parent's active state
 * is how Show tells whether a cycle is already running. Instance is set in Awake and cleared in
 * OnDestroy, and child lookups happen in Start, so Show needs Start to have run.
 */
namespace GallaNix
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Holoville.HOTween;

	public class UIToastManager : MonoBehaviour
	{
		private const float SHOW_HIDE_DURATION = 0.3F;
		private const float HIDE_DELAY_DURATION = 2.0F; 
		private float m_CustomDelayDuration = 0;

		private UILabel m_messageLabel;
		private GameObject m_toastParent;
		private GameObject m_toastView;
		private Queue<string> m_toastMessages = new Queue<string>();
		protected static UIToastManager _instance = null;

		public UIToastManager()
		{
		}

		public static UIToastManager Instance
		{
			get { return _instance; }
		}

		protected void Awake()
		{
			_instance = this;
		}

		void OnDestroy()
		{
			_instance = null;
		}

		void OnEnable()
		{
			Debug.Log("private void OnEnable()"); 
		}
		void OnDisable()
		{
			Debug.Log("private void OnDisable()"); 
		}

		protected void Start()
		{
			initialize();
		}

		private void initialize()
		{
			m_toastParent = transform.Find("CommonToastParent").gameObject;
			m_toastView = m_toastParent.transform.Find("CommonToastController").Find("CommonToast").gameObject;
			m_messageLabel = m_toastView.GetComponentInChildren<UILabel>(true);
		}

		private void addMessage(string _message)
		{
			// Duplicates are checked only against waiting messages; the text currently on screen
			// can be queued again.
			if (true != m_toastMessages.Contains(_message))
			{
				m_toastMessages.Enqueue(_message);
			}
		}

		private string getNextMessage()
		{
			string message = null;
			if (0 < m_toastMessages.Count)
			{
				message = m_toastMessages.Dequeue();
			}
			return message;
		}

		/// <param name="_CustomDelayDuration">Default is 2 sec delay. sec</param>
		public void Show(string _message, float _CustomDelayDuration = 0)
		{
			// The custom delay is stored on the manager, not per message, so the most recent Show
			// decides the final wait of whichever cycle reaches that point next.
			m_CustomDelayDuration = _CustomDelayDuration;
			addMessage(_message);

			if (false == m_toastParent.activeSelf)
			{
				string message = getNextMessage();
				if (message != null)
				{
					m_toastParent.SetActive(true);
					showMessage(message);
				}
			}
		}

		public void Hide()
		{
			if (true == m_toastParent.activeSelf)
			{
				m_toastParent.SetActive(false);
			}
		}

		private void showMessage(string _message)
		{
			if (null != m_messageLabel)
			{
				m_messageLabel.text = _message;
			}
			StartCoroutine(showAnimation(m_toastView.transform));
		}

		private IEnumerator showAnimation(Transform _transform)
		{
			_transform.localPosition = Vector3.zero;
			Vector3 pos1 = new Vector3(-600, 0, 0);
			Vector3 pos2 = new Vector3(0, 0, 0);

			// With a safety region, both end points move right by 88, and the view starts at the
			// shifted rest position.
			if (Util.NeedSafetyRegion)
			{
				pos1 = new Vector3(pos1.x + 88f, pos1.y, pos1.z);
				pos2 = new Vector3(pos2.x + 88f, pos2.y, pos2.z);

				_transform.localPosition = pos2;
			}

			Tweener showTween = HOTween.To(_transform, SHOW_HIDE_DURATION, new TweenParms().Prop("localPosition", pos1));
			yield return new WaitForSeconds(SHOW_HIDE_DURATION + HIDE_DELAY_DURATION);

			showTween.Kill();
			Tweener hideTween = HOTween.To(_transform, SHOW_HIDE_DURATION, new TweenParms().Prop("localPosition", pos2));

			// With the default, a message slides for 0.3 s and stays 2.0 s. The wait after the
			// hide slide starts is 2.3 - 0.1 = 2.2 s, so one message takes 4.5 s. A custom delay
			// of 1 makes that last wait 1.2 s.
			if(m_CustomDelayDuration == 0)
			{
				yield return new WaitForSeconds(SHOW_HIDE_DURATION + HIDE_DELAY_DURATION-0.1f);
			}

			else
			{
				yield return new WaitForSeconds(m_CustomDelayDuration + 0.2f);
			}

			// Fix shake bug
			hideTween.Kill();
			_transform.localPosition = Vector3.zero;

			onShowNextMessage();
		}

		private void onShowNextMessage()
		{
			string message = getNextMessage();
			if (message != null)
			{
				showMessage(message);
			}
			else
			{
				Hide();
			}
		}
	}
}
