/*
 * Plain text popup. Init takes the title and content strings as its first two arguments and shows
 * them. The close button closes the page before running the optional callback set through
 * SetCloseCallback.
 */
using System;

	public class TextPopPage : PopPageBase
	{
		private string _strContent;
		private string _strTitle;
		private Action _onCloseAction;

		public Label _title;
		public Label _content;

		public override void Init(params object[] options)
		{
			base.Init(options);
			_strTitle = (string) options[0];
			_strContent = (string) options[1];
			RefreshUI();
		}

		public void SetCloseCallback(Action onClose)
		{
			_onCloseAction = onClose;
		}

		public void OnClickClose()
		{
			this.Close();
			if (_onCloseAction != null)
			{
				_onCloseAction();
			}
		}

		private void RefreshUI()
		{
			// A null string or an unassigned label leaves that label as it was.
			if (_strContent != null && _content != null)
			{
				_content.Text = _strContent;
			}

			if (_strTitle != null && _title != null)
			{
				_title.Text = _strTitle;
			}
		}
	}
