/*
 * A pause overlay that edits a global sensitivity setting: Show loads the stored value into the
 * slider, and every slider change or step button writes the slider value back to GlobalMiscData
 * and refreshes the percentage label.
 */
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;
using System;

public class GVEPausePage : MonoBehaviour
{
  public Label title;
  public Label description;

  public Slider slider;
  public Text sliderText; 

  float sensitivity;

  void Awake()
  {
    RefreshSliderText();
  }

  public void Show()
  {
    gameObject.SetActive(true);
    sensitivity = GlobalMiscData.Instance.Sensitivity;
    slider.value = sensitivity;
    RefreshSliderText();
  }

  public void Close()
  {
    gameObject.SetActive(false);
  }

  void RefreshSliderText()
  {
    // Scales the 0 to 1 value to a whole percent with at least two digits, so 0.05 shows "05" and
    // 1 shows "100".
    sliderText.text = string.Format("{0:D2}", Convert.ToInt32(slider.value*100));
  }

  public void OnSliderValueChanged()
  {
    RefreshSliderText();

    sensitivity = slider.value;
    GlobalMiscData.Instance.Sensitivity = sensitivity;
  }

  public void OnExitBtnClicked()
  {
    // Leaving goes through a confirm dialog, and only its callback switches to CoopPage in
    // UIScene.
    HudManager.Instance.PopGVEWillExitDialog(()=>{
      PageManager.Instance.GoScene("UIScene", "CoopPage");
    });
  }

  public void OnContinueBtnClicked()
  {
    Close();
  }
  
  public void OnClickAdd(){
    // Steps by one percent; the Slider clamps the new value to its own limits before it is read
    // back.
    slider.value += 0.01f;
    RefreshSliderText();
    sensitivity = slider.value;
    GlobalMiscData.Instance.Sensitivity = sensitivity;
  }

  public void OnClickDec(){
    slider.value -= 0.01f;
    RefreshSliderText();
    sensitivity = slider.value;
    GlobalMiscData.Instance.Sensitivity = sensitivity;
  }
}
