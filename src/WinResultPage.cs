using UnityEngine;
using DG.Tweening;

public class WinResultPage : PageBase
{
    public WinResultPage():base(UIWinType.Flash)
    {}

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    //返回游戏
    public void OnReturnGame()
    {
        // Leaves the result screen by loading UIScene and opening GameMainPage.
        PageManager.Instance.GoScene("UIScene", "GameMainPage");
    }
}
