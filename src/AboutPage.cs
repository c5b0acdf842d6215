/*
 * Page with two version labels and two buttons: one opens a web fan page in the browser, the other
 * opens the mail client through a mailto link addressed to support.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

#pragma warning disable 0108

public class AboutPage : PageBase
{
    public Label _lbCurrentVersion;
    public Label _lbLatestVersion;
    protected override void OnEnter()
    {
        base.OnEnter();
    }

    protected override void OnExit()
    {
        base.OnExit();
    }

    public void OnClickFanPage()
    {
        Application.OpenURL("https://www.facebook.com/SampleStudioFanPage");
    }

    public void OnClickMail()
    {
        Application.OpenURL(string.Format("mailto:{0}", "support@studio.example"));
    }


}
