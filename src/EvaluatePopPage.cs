using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup that sends the player to the app store to rate the game.
/// </summary>
public class EvaluatePopPage : PopPageBase
{
    

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Close()
    {

        base.Close();
    }

    public void EvaluateGame()
    {
        // Opens the store page through the SDK's billing manager.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenAPPMarket();
    }
}
