/*
 * General popup with one or two buttons, opened with an Options object as its first Init argument.
 * Init stores the options, lays out the labels and buttons for the chosen style, and decides
 * whether the dark background can close the page. Every button press runs its matching action and
 * then closes the page. The background only becomes clickable one second after opening, timed in
 * Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

	// 通用弹窗页，可选择1个或2个按钮
	public class SimplePopPage : PopPageBase
	{
		/// <summary>
		/// Button texts default to localized strings when an Options is constructed, so
		/// Localization.Instance must be available by then.
		/// </summary>
		public class Options
		{
			public Style style;

			public bool needX;
			/// <summary>
			/// When set, Close runs the left-button action first, as if that button had been
			/// pressed.
			/// </summary>
			public bool ignorAndroidBack;
			public string title;
			public string content;
			public Sprite Icon;
			public string tipLBtn = Localization.Instance.GetText("button001");
			public string tipMBtn = Localization.Instance.GetText("button002");
			public string tipRBtn = Localization.Instance.GetText("button002");
			public Action actionLBtn = null;
			public Action actionMBtn = null;
			public Action actionRBtn = null;

			public Action actionXBtn = null;
			public Action actionVideoBtn = null;
			public string AddCoinNum;
			public bool IsCanBgClose = true;
		}

		public Label titleLabel;
		public Label contentLabel;
		public Button btnLeft;
		public Button btnMid;
		public Button btnRight;
		public Button btnX;
		public Button VideoBtn;
		public Label btnLeftLabel;
		public Label btnMidLabel;
		public Label btnRightLabel;
		public Label AddCoin;
		private Options _options;
		public UnityEngine.UI.Image icon;
		public Button Img_black;
		/// <summary>
		/// Seconds before the background button accepts clicks. Init makes it non-interactable and
		/// Update re-enables it when this runs out, so an early tap cannot close the page.
		/// </summary>
		private float time = 1f;
		public GameObject MidEffect, RightEffect;
		bool IsCanBgClose = true;
		void Update()
		{
			time -= Time.deltaTime;
			if (time <= 0)
			{
				Img_black.interactable = true;
			}
		}

		public enum Style
		{
			OneBtn,
			TwoBtn,
			HaveIcon,
		}

		private enum BtnTag
		{
			Left,
			Middle,
			Right,
			X,
			video
		}

		public override void Init(params object[] options)
		{
			base.Init(options);

			// Fails unless the first argument is an Options. RefreshUI and Close both rely on
			// _options being set here.
			_options = (Options)options[0];
			Img_black.interactable = false;
			RefreshUI();

			IsCanBgClose = _options.IsCanBgClose;
			// When IsCanBgClose is false, the background button component is disabled outright
			// rather than just made non-interactable.
			Img_black.enabled = IsCanBgClose;
		}


		public override void Close()
		{
			if (!_options.ignorAndroidBack)
			{
				base.Close();
			}
			else
			{
				if (_options.actionLBtn != null)
				{
					_options.actionLBtn();
				}

				// The flag is cleared so that a later Close call no longer runs the left action.
				_options.ignorAndroidBack = false;
				base.Close();
			}
		}

		public void BtnClicked(int index)
		{
			// The index comes from the button wiring: 0 left, 1 middle, 2 right, 3 X, 4 video. Any
			// other value runs no action, but the page still closes.
			switch ((BtnTag)index)
			{
				case BtnTag.Left:
					if (_options.actionLBtn != null)
					{
						_options.actionLBtn();
					}

					break;
				case BtnTag.Middle:
					if (_options.actionMBtn != null)
					{
						_options.actionMBtn();
					}

					break;
				case BtnTag.Right:
					if (_options.actionRBtn != null)
					{
						_options.actionRBtn();
					}

					break;
				case BtnTag.X:
					if (_options.actionXBtn != null)
					{
						_options.actionXBtn();
					}

					break;
				case BtnTag.video:
					if (_options.actionVideoBtn != null)
					{
						_options.actionVideoBtn();
					}

					break;
			}

			base.Close();
		}

		private void RefreshUI()
		{
			if (_options == null)
			{
				return;
			}

			// A null title or null content keeps whatever text the label already holds.
			if (_options.title != null)
			{
				titleLabel.Text = _options.title;
			}

			if (_options.content != null)
			{
				contentLabel.Text = _options.content;
			}

			if (_options.Icon != null)
			{
				icon.sprite = _options.Icon;
			}

			// OneBtn shows only the middle button. HaveIcon shows the left button plus the video
			// button and coin amount. TwoBtn and any other style show the left and right buttons.
			if (_options.style == Style.OneBtn)
			{
				btnMid.gameObject.SetActive(true);
				btnLeft.gameObject.SetActive(false);
				btnRight.gameObject.SetActive(false);
				btnMidLabel.Text = _options.tipMBtn;
				icon.gameObject.SetActive(false);
				VideoBtn.gameObject.SetActive(false);
			}

			else if (_options.style == Style.HaveIcon)
			{
				btnMid.gameObject.SetActive(false);
				btnLeft.gameObject.SetActive(true);
				btnRight.gameObject.SetActive(false);
				VideoBtn.gameObject.SetActive(true);
				btnLeftLabel.Text = _options.tipLBtn;
				AddCoin.Text = _options.AddCoinNum;
				icon.gameObject.SetActive(false);
			}
			else
			{
				icon.gameObject.SetActive(false);
				btnMid.gameObject.SetActive(false);
				btnLeft.gameObject.SetActive(true);
				btnRight.gameObject.SetActive(true);
				btnLeftLabel.Text = _options.tipLBtn;
				btnRightLabel.Text = _options.tipRBtn;
				VideoBtn.gameObject.SetActive(false);
			}

			// The X button is optional. When it is assigned, its visibility follows needX.
			if (btnX != null)
			{
				btnX.gameObject.SetActive(_options.needX);
			}
		}
	}
