/*
 * Sets the title text, or hides the title background when the title is null. An empty string still
 * shows the background.
 */
using UnityEngine;
using UnityEngine.UI;

	public class SimpleAlertWidget1 : MonoBehaviour
	{
		public Image _titleBg;
		public Label _titleLb;

		public void SetTitle(string title)
		{
			if (title == null)
			{
				this._titleBg.gameObject.SetActive(false);
				return;
			}

			this._titleBg.gameObject.SetActive(true);
			this._titleLb.Text = title;
		}
	}
