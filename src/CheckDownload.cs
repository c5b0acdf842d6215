/*
 * Holds references to two buttons, a slider and a text label, which can be assigned in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckDownload : MonoBehaviour {

	public Button fightBtn;
	public Button downloadBtn;
	public Slider curSlider;
	public Text curText;

	void OnEnable() {
    }
}
