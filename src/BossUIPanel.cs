/*
 * Shows or hides the whole cross set at once by switching each image's GameObject on or off in
 * turn; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUIPanel : MonoBehaviour {
  public Image[] cross;

  void Start () {
    
  }

  public void HidePanel(){
    for (int i = 0; i < cross.Length; i++)
    {
      cross [i].gameObject.SetActive (false);
    }
  }

  public void ShowPanel(){
    for (int i = 0; i < cross.Length; i++)
    {
      cross [i].gameObject.SetActive (true);
    }
  }
}
