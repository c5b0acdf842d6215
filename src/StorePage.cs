/*
 * Tabbed store popup. Each tab index selects a sub page, a button sprite, a text color, a frame
 * and a localized menu title. Init reads the starting tab and a parameter handed to every sub
 * page. GetSaveOptions returns the same pair so the page can reopen where it was, and
 * SubPageBtnClicked switches tabs. While entered, the page listens for purchase success, to
 * refresh the free-draw red dot, and for sub page parameter changes.
 */
using UnityEngine;
using UnityEngine.UI;

	public class StorePage : PopPageBase
	{
		// 子页面
		public WidgetBase[] subPages;

		public Image[] btnImgs;
		public Text[] btnText;
		public Image[] frame;
		public Sprite btnSpriteNormal;
		public Sprite btnSpriteLight;
		public Image fineWeaponsRedIcon;

		public Label menuName;
		Text menuname;
		public Button buyDiamondExp;
		public Button backButton;

		private int _preBtnTag = -1;
		private int _curBtnTag = -1;
		private object _curSubPageParam;

		public override void Init(params object[] options)
		{
			// Keeping the old tab as the previous one lets RefreshUI reset that tab's button and
			// hide its page when Init runs again.
			_preBtnTag = _curBtnTag;
			//初始化显示状态
			if (options.Length > 0)
			{
				// options[0] must be an int tab index. With no options, the first tab opens with
				// no parameter.
				_curBtnTag = (int)options[0];
				_curSubPageParam = options.Length > 1 ? options[1] : null;
			}
			else
			{
				_curBtnTag = 0;
				_curSubPageParam = null;
			}

			// 子页面面初始化
			for (int i = 0; i < this.subPages.Length; i++)
			{
				// Every sub page gets the same parameter and starts hidden. RefreshUI then shows
				// only the current one.
				this.subPages[i].Init(new object[] {_curSubPageParam});
				this.subPages[i].gameObject.SetActive(false);
			}

			this.btnText[_curBtnTag].color = Color.yellow;

			RefreshUI();
		}

		public override object[] GetSaveOptions()
		{
			return new object[] {_curBtnTag, _curSubPageParam};
		}

		protected override void OnEnter()
		{
			base.OnEnter();
			RefreshData();
			RefreshUI();
			AttachEvent();
		}

		protected override void OnExit()
		{
			base.OnExit();
			this.DetachEvent();
		}

		private void OnDestroy()
		{
			// Detaching here as well removes the listeners even when the page is destroyed without
			// passing through OnExit.
			this.DetachEvent();
		}

		// Tab
		public void SubPageBtnClicked(int tag)
		{
			if (_curBtnTag == tag)
			{
				return;
			}

			// Tags outside 0..6 fail the assertion. The tag also indexes btnImgs, btnText,
			// subPages and frame, so each tag used needs an entry in all four arrays.
			Assert.Be((tag >= 0) && (tag <= 6),
				string.Format("[StorePage SubPageBtnClicked] Error tag = {0}", tag));

			_preBtnTag = _curBtnTag;

			_curBtnTag = tag;

			RefreshUI();
		}

		#region 数据刷新

		private void RefreshData()
		{
		}

		private void RefreshUI()
		{
			// -1 means no tab has been shown yet. Otherwise the previous tab's highlight, page and
			// frame are turned off before the current tab's are turned on.
			if (_preBtnTag != -1)
			{
				btnImgs[_preBtnTag].overrideSprite = btnSpriteNormal;
				this.btnText[_preBtnTag].color = Color.white;
				this.subPages[this._preBtnTag].gameObject.SetActive(false);
				this.frame[this._preBtnTag].gameObject.SetActive(false);
			}

			if (_curBtnTag != -1)
			{
				btnImgs[_curBtnTag].overrideSprite = btnSpriteLight;
				this.btnText[_curBtnTag].color = Color.yellow;
				WidgetBase page = this.subPages[this._curBtnTag];
				page.gameObject.SetActive(true);
				this.frame[this._curBtnTag].gameObject.SetActive(true);
			}

			menuName.Key = GetMenuNameByTag(_curBtnTag);
			fineWeaponsRedIcon.gameObject.SetActive(IsHaveFreeBuyWeapon());
		}

		string GetMenuNameByTag(int tag)
		{
			// Tags 0, 1 and any tag not listed, such as 6, fall back to shop001.
			string result = "shop001";
			switch (tag)
			{
				case 0:
					result = "shop001";
					break;
				case 1:
					result = "shop001";
					break;
				case 2:
					result = "shop015";
					break;
				case 3:
					result = "shop025";
					break;
				case 4:
					result = "shop029";
					break;
				case 5:
					result = "shop051";
					break;
			}

			return result;
		}

		bool IsHaveFreeBuyWeapon()
		{
			// The red dot shows when either a free gold or a free diamond single purchase is
			// available.
			return StoreManager.Instance.IsFreeGoldBuyOne().isFree ||
			       StoreManager.Instance.IsFreeDiamondBuyOne().isFree;
		}

		#endregion

		#region EventHandle

		void AttachEvent()
		{
			EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen_Succ, OnBuySucc);
			EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_SubPageParamChanged, OnSubPageParamChanged);
		}

		void DetachEvent()
		{
			EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen_Succ, OnBuySucc);
			EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_SubPageParamChanged, OnSubPageParamChanged);
		}

		object[] OnBuySucc(bool hasCallback, params object[] options)
		{
			fineWeaponsRedIcon.gameObject.SetActive(IsHaveFreeBuyWeapon());
			return null;
		}

		object[] OnSubPageParamChanged(bool hasCallback, params object[] options)
		{
			// Stored so that GetSaveOptions reopens the store with the sub page's latest
			// parameter. The event must carry at least one argument.
			_curSubPageParam = options[0];
			return null;
		}

		#endregion

		public void OnClickClose()
		{
			Close();
		}
	}
