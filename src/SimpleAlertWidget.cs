/*
 * Short message popup. Init or InitMsg stores the text and timings, and Start copies the message
 * into the label, so they must be called before the first frame. FadeIn and FadeOut cross-fade the
 * alpha of every Graphic under the object, and Hide destroys it.
 */
using UnityEngine;
using UnityEngine.UI;


	public class SimpleAlertWidget : MonoBehaviour
	{
		[SerializeField]
		private Text _msgLabel;
		[SerializeField]
		private float _showTime = 1f;
		[SerializeField]
		private float _fadeOutTime = 1f;
		[SerializeField]
		private float _fadeInTime = 1f;

		private string _msg;

		public void Init(string msg, float showTime, float fadeOutTime)
		{
			_msg = msg;
			_showTime = showTime;
			_fadeOutTime = fadeOutTime;
		}

		public void InitMsg(string msg)
		{
			_msg = msg;
		}

		void Start()
		{
			_msgLabel.text = _msg;
		}

		private void Hide()
		{
			GameObject.Destroy(this.gameObject);
		}

		private void FadeOut()
		{
			Component[] list = this.transform.GetComponentsInChildren<Component>();
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] is Graphic)
				{
					(list[i] as Graphic).CrossFadeAlpha(0, _fadeOutTime, false);
				}
			}
		}

		private void FadeIn()
		{
			Component[] list = this.transform.GetComponentsInChildren<Component>();
			// Alpha is first forced to 0 instantly, so the following fade always starts from fully
			// transparent whatever the current alpha is.
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] is Graphic)
				{
					(list[i] as Graphic).CrossFadeAlpha(0, 0, false);
				}
			}

			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] is Graphic)
				{
					(list[i] as Graphic).CrossFadeAlpha(1, _fadeInTime, false);
				}
			}
		}
	}
