/// <summary>
/// Guides the player through equipping a weapon over steps 0 to 6 on the main menu UI. Start places
/// the tutorial prefab on top, tags the current page's buttons with TutorialEvent and saves the
/// resumed step; when resuming at step 3 it first opens WeaponSystemPage. OnChangePage repeats the
/// tagging on each newly opened page and brings the mask back to the top. TutorialFunc advances
/// step on every TutorialButtonEvent: it saves progress at steps 3 and 4, returns weapon models at
/// step 4 and hands over to the heartbeat phase at step 6.
/// </summary>
public class TutorialEquipWeapon : TutorialPhaseBase {
    private TutorialExcute tutorialExcute;
    private UnityEngine.GameObject _uiRoot;
    private TutorialEvent te;
    private PageBase pb;

    public override void Start(UnityEngine.GameObject prefab, TutorialManager manager) {
        base.Start(prefab, manager);
        PageManager.Instance.tutorial = this;
        RegEvent();
        UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialEquipWeapon")) as UnityEngine.GameObject;
        this._uiRoot = UnityEngine.GameObject.Find("MainUIRoot");
        gameObject.transform.SetParent(this._uiRoot.GetComponent<UnityEngine.RectTransform>(), false);
        gameObject.transform.SetAsLastSibling();
        if (this._uiRoot == null) {
            return;
        }
        this.pb = this._uiRoot.GetComponentInChildren<PageBase>();
        UnityEngine.UI.Button[] componentsInChildren = this.pb.GetComponentsInChildren<UnityEngine.UI.Button>();
        for (int i = 0; i < componentsInChildren.Length; i++) {
            TutorialEvent tutorialEvent = componentsInChildren[i].gameObject.GetComponent<TutorialEvent>();
            if (tutorialEvent == null) {
                componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        this.tutorialExcute = gameObject.GetComponent<TutorialExcute>();
        // Step comes from the manager's saved value and is written straight back, so the stored
        // step matches what is shown.
        this.step = manager.step;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialEquipWeapon, manager.step, false);
        // Step 3 highlights a control on WeaponSystemPage, so a resume at 3 opens that page before
        // the mask is shown.
        if (this.step == 3) {
            PageManager.Instance.GoPage("WeaponSystemPage", new object[0]);
        }
        this.tutorialExcute.ShowMask(this.step);
    }

    public override void OnDestroy() {
        this.UnRegEvent();
        base.OnDestroy();
    }

    public override void Close() {
        this.UnRegEvent();
        base.Close();
    }

    /// <summary>
    /// Each new page's buttons need their own TutorialEvent, because one component raises the
    /// button event at most once.
    /// </summary>
    public override void OnChangePage(PageBase page) {
        this.pb = page;
        UnityEngine.UI.Button[] componentsInChildren = page.GetComponentsInChildren<UnityEngine.UI.Button>();
        for (int i = 0; i < componentsInChildren.Length; i++) {
            TutorialEvent tutorialEvent = componentsInChildren[i].gameObject.GetComponent<TutorialEvent>();
            if (tutorialEvent == null) {
                componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        this.tutorialExcute.ShowMask(this.step);
        // Moving the overlay to the last sibling keeps it above the page that has just opened.
        this.tutorialExcute.transform.SetAsLastSibling();
        base.OnChangePage(page);
    }

    private void RegEvent() {
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    private void UnRegEvent() {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    private object[] TutorialFunc(bool hasCallBack, object[] options) {
        // Example: resumed at 0, successive clicks take step to 1, 2, 3, 4, 5 and 6. Step 2
        // changes nothing on screen.
        this.step++;
        switch (this.step) {
            case 1:
                this.tutorialExcute.ShowMask(this.step);
                break;
            case 2:
                break;
            case 3:
                // Saves step 3 and tags the Unfitted object on WeaponSystemPage, which relies on
                // pb being that page at this point.
                TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialEquipWeapon, 3, false);
                (this.pb as WeaponSystemPage).Unfitted.AddComponent<TutorialEvent>();
                this.tutorialExcute.ShowMask(this.step);
                break;
            case 4:
                // Saves step 4, hands every model in the current weapon pool back to the
                // controller, then returns to the previous page.
                TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialEquipWeapon, 4, false);
                foreach (System.Collections.Generic.KeyValuePair<int, UnityEngine.GameObject> current in StorageManager.Instance.weaponModleController.CurentweaponPoolModel) {
                    StorageManager.Instance.weaponModleController.ReturnObj(current.Value);
                }
                PageManager.Instance.Back();
                break;
            case 5:
                this.tutorialExcute.ShowMask(this.step);
                break;
            // Closing unregisters the handler, and then the global phase is moved to
            // TutorialHeartbeat. No save is made here for the new phase.
            case 6:
                this.Close();
                GlobalMiscData.TutorialPhase = TutorialPhase.TutorialHeartbeat;
                break;
        }
        return null;
    }

    /// <summary>
    /// Does the same tagging as OnChangePage, but for the page already held in pb.
    /// </summary>
    private void AddEvent() {
        UnityEngine.UI.Button[] componentsInChildren = this.pb.GetComponentsInChildren<UnityEngine.UI.Button>();
        for (int i = 0; i < componentsInChildren.Length; i++) {
            TutorialEvent tutorialEvent = componentsInChildren[i].gameObject.GetComponent<TutorialEvent>();
            if (tutorialEvent == null) {
                componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        this.tutorialExcute.ShowMask(this.step);
        this.tutorialExcute.transform.SetAsLastSibling();
    }
}
