/*
 * Creates the game's popups. Each pop method loads a prefab through ResManager, instantiates it
 * and, for most, initialises its component. Most methods fill a SimplePopPage.Options with
 * localized title, body, button captions and button delegates, then pass it to PopSimplePopView,
 * which builds a new popup on every call. Two pieces of state last between calls: saw, the latest
 * simple alert, and one reused wait view with a reference count. Because of that count,
 * PopWaitView and HideWaitView are meant to be called in matching pairs.
 */
using UnityEngine;

using System;
using System.Runtime.CompilerServices;

using Ixvovik;

public class HudManager : MonoBehaviour
{
    #region Common
    /// <summary>
    /// Nothing is stored here. Each read looks up GameRoot.Instance.hudManager, and the result is
    /// null while no GameRoot exists.
    /// </summary>
    public static HudManager Instance
    {
        get
        {
            if(GameRoot.Instance != null)
            {
                return GameRoot.Instance.hudManager;
            }

            return null;
        }
    }
    #endregion

    #region Override
    /// <summary>
    /// Does no setup and always reports success, because every widget is created lazily by the pop
    /// methods.
    /// </summary>
    public bool Init()
    {
        return true;
    }
    #endregion

    // 系统弹框
    // 简单的弹框提示信息.
    private SimpleAlertWidget saw;

    /// <summary>
    /// Instantiates a new alert on every call, and saw keeps only the newest one. With dontDestroy
    /// set, the alert survives scene loads.
    /// </summary>
    public void PopSimpleAlertView(string msg, bool dontDestroy = false)
    {
        GameObject ob = GameObject.Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "SimpleAlertWidget")) as GameObject;
        saw = ob.GetComponent<SimpleAlertWidget>();
        if (dontDestroy) { GameObject.DontDestroyOnLoad(ob); }
        saw.InitMsg(msg);
    }

    /// <summary>
    /// Only hides the alert and never destroys it. It acts on the alert from the latest
    /// PopSimpleAlertView, so that method must have run first.
    /// </summary>
    public void HidePopSimpleAlertView()
    {
        if (saw.gameObject.activeSelf)
        {
            saw.gameObject.SetActive(false);
        }
    }

    // 强制等待提示框
    private SimpleAlertWidget1 _popSimp1;
    /// <summary>
    /// Counts PopWaitView calls that have not yet been matched by HideWaitView, and the wait view
    /// stays visible while the count is above zero.
    /// </summary>
    private int _popSimp1Ref;
    private SimpleAlertPVP _popPVP;
    private SimpleAlertGVE _popGVE;

    /// <summary>
    /// The wait state is judged by the reference count, not by whether the wait view's object is
    /// active. A view kept visible by HideWaitViewDelay after its count reached zero therefore
    /// reports false unless the PVP alert is active.
    /// </summary>
    public bool WaitViewIsShow()
    {
        if (_popSimp1Ref > 0 || (_popPVP != null && _popPVP.gameObject.activeSelf))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The wait view is instantiated only once and then reused. Every call shows it, replaces its
    /// title and adds one to the count. Example: two PopWaitView calls raise the count to 2. One
    /// HideWaitView lowers it to 1 and the view stays up. A second brings it to 0 and hides it.
    /// </summary>
    public void PopWaitView(string title = null)
    {
        if (_popSimp1 == null)
        {
            if (ResManager.GetInstance() != null)
            {
                GameObject ob = GameObject.Instantiate(
                   ResManager.GetInstance().Load(Constant.UIWidgetsPath
                   + "SimpleAlertWidget1")) as GameObject;
                _popSimp1 = ob.GetComponent<SimpleAlertWidget1>();
            }
        }
        _popSimp1.gameObject.SetActive(true);
        _popSimp1.SetTitle(title);
        _popSimp1Ref++;
    }

    /// <summary>
    /// Leaves the count unchanged. It shows the view with the new title and has Unity call
    /// HideWaitView after delayTime seconds, which subtracts one. It does nothing if the wait view
    /// was never created.
    /// </summary>
    public void HideWaitViewDelay(float delayTime, string title = null)
    {
        if (_popSimp1 != null)
        {
            _popSimp1.gameObject.SetActive(true);
            _popSimp1.SetTitle(title);
            // Invoke finds the method by its string name, so renaming HideWaitView would stop this
            // call without any compile error.
            Invoke("HideWaitView", delayTime);
        }
    }

    /// <summary>
    /// Same as HideWaitViewDelay, except the delayed call is HideWaitViewFull, which clears every
    /// outstanding wait at once.
    /// </summary>
    public void HideWaitViewDelayFull(float delayTime, string title = null)
    {
        if (_popSimp1 != null)
        {
            _popSimp1.gameObject.SetActive(true);
            _popSimp1.SetTitle(title);
            Invoke("HideWaitViewFull", delayTime);
        }
    }

    /// <summary>
    /// The count drops even when no view exists. An unmatched call can push it below zero, and the
    /// &lt;= test below still hides the view in that case.
    /// </summary>
    public void HideWaitView()
    {
        _popSimp1Ref--;
        if (_popSimp1 != null && _popSimp1Ref <= 0)
        {
            _popSimp1.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the count to zero and hides the view at once, whatever waits are still outstanding.
    /// The reset happens only while the view is active, so calling this on a hidden view leaves the
    /// count as it was.
    /// </summary>
    public void HideWaitViewFull()
    {
        if (_popSimp1 != null && _popSimp1.gameObject.activeSelf)
        {
            _popSimp1Ref = 0;
            _popSimp1.gameObject.SetActive(false);
        }
    }

    // 属性升级.
    public void PopUserLevelUpView(int fromLv, int toLv, System.Action clickCallback = null, bool unNeedClose = false)
    {
        // Instantiates a fresh level-up view. Init receives fromLv, toLv and unNeedClose in that
        // order inside an object array, so the order must match what UserLevelUpView reads. If the
        // prefab lacks the component, the object stays on screen uninitialised.
        GameObject ob = GameObject.Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "UserLevelUpView")) as GameObject;
        var view = ob.GetComponent<UserLevelUpView>();
        if (view != null)
        {
            view.Init(new object[] { fromLv, toLv, unNeedClose });
            view.SetClickCallback(clickCallback);
        }
    }

    //用于弹出只显示提示信息框  弱引导弹窗
    public void PopSimplePopView(SimplePopPage.Options option)
    {
        // Every Options-based helper below ends here. Each call creates a separate popup instance,
        // so calling twice before the first is closed stacks two popups.
        GameObject ob = GameObject.Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "SimplePopView")) as GameObject;
        SimplePopPage sspg = ob.GetComponent<SimplePopPage>();
        if (sspg != null)
        {
            // The options travel as the only element of an object array, which is the form
            // SimplePopPage.Init takes here.
            sspg.Init(new object[] { option });
        }
    }

    //用于弹出服务器返回的错误提示信息框 ok回调关闭  用]显示错误码和错误描述 保证从服务器获取
    public void PopErrPopView(int code, string msg, System.Action callback)
    {
        // Builds the title as the localized warning text followed by the code in brackets. For
        // example, code 1001 gives the text followed by "(1001)". The message is shown as given,
        // and callback runs from the single middle button.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001") + "(" + code.ToString() + ")";
        option.content = msg;
        option.tipMBtn = Localization.Instance.GetText("button089");
        option.actionMBtn = callback;

        // Reaches PopSimplePopView through Instance rather than this, so GameRoot.Instance must be
        // set when this runs. The same holds for every helper below.
        HudManager.Instance.PopSimplePopView(option);
    }

    // 用于弹出更新框  ok回调关闭  内容由语言表获取
    public void PopNewPage(string content)
    {
        // Unlike PopErrPopView, content here is a localization key looked up at this point, and
        // the middle button gets an empty action.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = string.Empty;
        option.content = Localization.Instance.GetText(content);
        option.tipMBtn = Localization.Instance.GetText("Equip008");
        option.actionMBtn = delegate
        {
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 用于广告位退出的提示弹窗  左边叉叉关闭  右边回调关闭
    public void PopPromoteWarnTip(System.Action callback, string str)
    {
        // Two-button popup with an empty title. Only the right button's action is assigned, and no
        // captions are set here.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = string.Empty;
        option.content = str;
        option.actionRBtn = callback;

        HudManager.Instance.PopSimplePopView(option);
    }

    // 用于版本更新的提示弹窗  左边叉叉关闭  右边回调关闭
    public void PopUpdateVersionWarnTip(System.Action callback, string str)
    {
        // Same layout as PopPromoteWarnTip, but with a localized warning title.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = str;
        option.actionRBtn = callback;

        HudManager.Instance.PopSimplePopView(option);
    }

    // 弱提示弹窗   不需要点击按钮
    public void PopTipPopView(string tipContent)
    {
        // Single-button popup whose middle button caption and action are both left unset.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = tipContent;

        HudManager.Instance.PopSimplePopView(option);
    }

    // 用于网络不可用的提示弹窗  点击下方的按钮直接退出APP
    public void PopNoNetPopView()
    {
        // The middle button calls Application.Quit. Unity ignores that call in the editor, so the
        // popup only closes the game in a built player.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn037");
        option.tipMBtn = Localization.Instance.GetText("button002");
        option.actionMBtn = delegate ()
        {
            UnityEngine.Application.Quit();     // 关闭游戏
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 用于停服公告的提示弹窗  只有一个按钮 关闭游戏
    public void PopStopServerNotice()
    {
        // Same quit-on-confirm pattern as PopNoNetPopView, with its own title and body keys.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn029");
        option.content = Localization.Instance.GetText("warn030"); ;
        option.tipMBtn = Localization.Instance.GetText("button002");
        option.actionMBtn = delegate ()
        {
            UnityEngine.Application.Quit();     // 关闭游戏
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 账户被踢的弹窗  点击确定直接返回登录界面重连
    public void PopBeKickedNotice()
    {
        SimplePopPage.Options option = new SimplePopPage.Options();

        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn076");
        option.tipMBtn = Localization.Instance.GetText("button002");
        // On confirm, returns the player to EnterPage and passes true as the page argument.
        option.actionMBtn = delegate ()
        {

            // Inside the UI scene, only the page is switched. Elsewhere, UIScene is loaded first,
            // and it is given the page name plus the same true argument.
            if (PageManager.Instance.IsInUIScene)
            {
                PageManager.Instance.GoPage("EnterPage", new System.Object[] { true });
            }
            else
            {
                PageManager.Instance.GoScene("UIScene", new System.Object[] { "EnterPage", true });
            }
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 不够令的弹框
    public void PopNotEnouphCoupon(int goodsId, System.Action retryCallback)
    {
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        // The goods id must exist in the PurchaseItem table, because the next lines read its
        // fields. The format fills {0} with price and {1} with item1_num; for example, price 30
        // and item1_num 100 become 30 and 100 in the text.
        PurchaseItem purchase = DAO<PurchaseItem>.GetById(goodsId);

        option.title = Localization.Instance.GetText("warn001");
        option.content = String.Format(Localization.Instance.GetText("warn023"), purchase.price, purchase.item1_num);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");
        // The left button has an empty action.
        option.actionLBtn = delegate ()
        {

        };

        // The right button retries the caller's action, so retryCallback must not be null.
        option.actionRBtn = delegate ()
        {
            retryCallback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // vip 表示 横扫10次需要vip3
    public void PopRaid10NeedVip3()
    {
        // Two-button prompt whose right button opens ChargePage.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn053");
        option.tipLBtn = Localization.Instance.GetText("button002");
        option.tipRBtn = Localization.Instance.GetText("button003");

        option.actionRBtn = delegate ()
        {
            PageManager.Instance.GoPage("ChargePage");
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // vip 表示 横扫 有一星需要vip1
    public void PopRaidWith1StarNeedVip1()
    {
        // Same layout as PopRaid10NeedVip3, but the right button's action is empty.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn051");
        option.tipLBtn = Localization.Instance.GetText("button002");
        option.tipRBtn = Localization.Instance.GetText("button003");

        option.actionRBtn = delegate ()
        {
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 体力不够的提示窗口
    public void PopEpNotEnough(bool isEpOut, int diamond, int ep, int times, System.Action retryCallback)
    {
        // isEpOut chooses between two text templates. Both are formatted with diamond as {0}, ep
        // as {1} and times as {2}, so each template must use those positions.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        option.title = Localization.Instance.GetText("warn001");
        string fmt = Localization.Instance.GetText("warn022");
        if (!isEpOut)
        {
            fmt = Localization.Instance.GetText("warn002");
        }
        option.content = String.Format(fmt, diamond, ep, times);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");

        option.actionRBtn = delegate ()
        {
            // Runs the caller's retry without a null check, so retryCallback is required.
            retryCallback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 购买体力次数超过上限的弹窗
    public void PopEpBuyCountOver()
    {
        // Single-button notice with no action assigned.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn004");
        option.tipLBtn = Localization.Instance.GetText("button003");

        HudManager.Instance.PopSimplePopView(option);
    }

    public void PopEpBuyExceptVipUpdate()
    {
        // Two-button notice whose right action is empty.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn003");
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button003");

        option.actionRBtn = delegate ()
        {

        };

        HudManager.Instance.PopSimplePopView(option);
    }

    public void PopNeedVip5()
    {
        // Two-button notice with no title and an empty right action.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        option.content = Localization.Instance.GetText("warn052");
        option.tipLBtn = Localization.Instance.GetText("button002");
        option.tipRBtn = Localization.Instance.GetText("button213");

        option.actionRBtn = delegate ()
        {

        };

        HudManager.Instance.PopSimplePopView(option);

    }



    // 重置时间已达上限
    public void PopResetTimeOver()
    {
        // Single-button notice with no title and no action.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;

        option.content = Localization.Instance.GetText("warn021");
        option.tipLBtn = Localization.Instance.GetText("button002");

        HudManager.Instance.PopSimplePopView(option);
    }

    // 请求重置时间的弹窗 扣钻石通用
    public void PopResetTimeUseDiamond(int diamond, int count, System.Action retryCallback)
    {
        // Fills {0} with diamond and {1} with count; for example, 50 and 3. The right button runs
        // retryCallback, which must not be null.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        string fmt = Localization.Instance.GetText("warn020");
        option.content = String.Format(fmt, diamond, count);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");

        option.actionRBtn = delegate ()
        {
            retryCallback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 请求重置时间的弹窗 扣钻石通用
    public void BuyDiamondPopView(int diamond, int count, System.Action retryCallback)
    {
        // Builds the same content, captions and right action as PopResetTimeUseDiamond.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        string fmt = Localization.Instance.GetText("warn020");
        option.content = String.Format(fmt, diamond, count);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");

        option.actionRBtn = delegate ()
        {
            retryCallback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    public void BuyDiamondPop(System.Action rightCallback, System.Action leftCallback)
    {
        // Both buttons call the caller's delegates without null checks, so rightCallback and
        // leftCallback are both required.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        string title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("float080");
        option.tipLBtn = Localization.Instance.GetText("shop052");
        option.tipRBtn = Localization.Instance.GetText("shop013"); ;

        option.actionRBtn = delegate ()
        {
            rightCallback.Invoke();
        };

        option.actionLBtn = delegate ()
        {
            leftCallback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 太久未操作/网络出错 的弹窗
    public void PopRetryNetErrPopView(string errMsg, System.Action okCallback,
        System.Action<object[]> retryCallback, params object[] callbackParams)
    {
        // Each button's delegate is null-checked, so either callback may be null. The left button
        // passes the callbackParams array captured at call time to retryCallback. The right button
        // runs okCallback.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = errMsg;
        option.tipLBtn = Localization.Instance.GetText("button089");
        option.tipRBtn = Localization.Instance.GetText("button053");

        option.actionLBtn = delegate ()
        {
            if (retryCallback != null)
            {
                retryCallback(callbackParams);
            }
        };

        option.actionRBtn = delegate ()
        {
            if (okCallback != null)
            {
                okCallback();
            }
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 钻石弹框
    public void PopDiamondPopView()
    {
        // Sets needX and a middle caption, but assigns empty actions to the left and right buttons
        // instead of the middle one.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn011");
        option.tipMBtn = Localization.Instance.GetText("button002");
        option.needX = true;
        option.actionRBtn = delegate ()
        {
        };

        option.actionLBtn = delegate ()
        {
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 金币弹框
    public void PopGoldPopView()
    {
        // Same shape as PopDiamondPopView, without needX and with a different body key.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn008");
        option.tipMBtn = Localization.Instance.GetText("button002");

        option.actionRBtn = delegate ()
        {
        };

        option.actionLBtn = delegate ()
        {
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 钻石不足通知
    public void PopDiamondNotEnoughForRevive(System.Action callback)
    {
        // The caller's callback becomes the middle button action directly, with no caption set.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn073");

        option.actionMBtn = callback;

        HudManager.Instance.PopSimplePopView(option);
    }

    // GvE Invite Notify
    public void PopGvEInviteNotify()
    {
        // Loads from UIPopPagesPath instead of UIWidgetsPath and does no initialisation after
        // instantiating.
        GameObject ob = GameObject.Instantiate(ResManager.GetInstance().Load(Constant.UIPopPagesPath + "GvEInviteNotifyPopPage")) as GameObject;
    }

    // GvE Will Exit Confirm
    public void PopGVEWillExitDialog(System.Action callback)
    {
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;

        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn088");
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");
        // The right button runs the caller's callback, which must not be null.
        option.actionRBtn = delegate ()
        {
            callback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 公共 二选一按钮 自定义
    public void PopTwoBtnCustom(System.Action Rcallback, System.Action Lcallback, string title, string content, string leftBtn, string rightBtn)
    {
        // Title, content and both captions are localization keys, not display text. The Android
        // back button is not ignored, and a tap on the background does not close the popup. Both
        // callbacks must not be null.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.ignorAndroidBack = false;

        option.title = Localization.Instance.GetText(title);
        option.content = Localization.Instance.GetText(content);
        option.tipLBtn = Localization.Instance.GetText(leftBtn);
        option.tipRBtn = Localization.Instance.GetText(rightBtn);
        option.IsCanBgClose = false;

        option.actionRBtn = delegate ()
        {
            Rcallback.Invoke();
        };
        option.actionLBtn = delegate ()
        {
            Lcallback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 公共 单按钮 自定义
    public void PopOneBtnCuStom(System.Action OkCallBack, string title, string content, string OkBtn)
    {
        // The single-button counterpart of PopTwoBtnCustom. All three strings are keys, and
        // OkCallBack must not be null.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.ignorAndroidBack = false;

        option.title = Localization.Instance.GetText(title);
        option.content = Localization.Instance.GetText(content);
        option.tipMBtn = Localization.Instance.GetText(OkBtn);

        option.actionMBtn = delegate ()
        {
            OkCallBack.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

    // 公共 二选一按钮 自定义 安卓后退 不关闭界面
    public void PopTwoBtnNetCustom(System.Action Rcallback, System.Action Lcallback, string title, string content, string leftBtn, string rightBtn)
    {
        // Identical to PopTwoBtnCustom except that Android back is ignored and IsCanBgClose is
        // left at its default.
        SimplePopPage.Options option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.ignorAndroidBack = true;

        option.title = Localization.Instance.GetText(title);
        option.content = Localization.Instance.GetText(content);
        option.tipLBtn = Localization.Instance.GetText(leftBtn);
        option.tipRBtn = Localization.Instance.GetText(rightBtn);

        option.actionRBtn = delegate ()
        {
            Rcallback.Invoke();
        };
        option.actionLBtn = delegate ()
        {
            Lcallback.Invoke();
        };

        HudManager.Instance.PopSimplePopView(option);
    }

}
