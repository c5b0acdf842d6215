/*
 * Player info page whose helmet button, found by path in Awake, and enter button both load the
 * CSTest2 scene, while the back button returns through PageManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoPage : PageBase
{
    public Button _testBtn;

    void Awake()
    {
        _testBtn = transform.Find("UpdateBtnsBg/Helmet/Button").GetComponent<Button>();
        _testBtn.onClick.AddListener(btnClicked);
    }

    void btnClicked()
    {
        PageManager.Instance.GoScene("CSTest2");
        Debug.Log("BtnClicked");
    }

    public void BackBtnClicked()
    {
        PageManager.Instance.Back();
    }

    public void EnterBtnClicked()
    {
        PageManager.Instance.GoScene("CSTest2");
    }
}
