// One attribute row of a weapon page (Number picks the attribute): its value, the value after an upgrade and a bar against the maximum.
using UnityEngine;
using UnityEngine.UI;

public class WeaponSystemPro : MonoBehaviour
{
    public int Number;
    public Text valueText;
    public Text upText;
    public Image bar;
    public Image upBar;

    /// <summary>Shows attribute Number of the weapon (or, without data, of the owned weapon weaponId).</summary>
    public void init(int weaponId, WeaponData data)
    {
        if (data == null) data = StorageManager.Instance.GetWeaponData(weaponId);
        if (data == null) return;
        float max = data.CalcWeaponMaxPower(data.weaponInfo);
        float v = Number == 9 ? data.power.Value : data.CalcWeaponProperty(data.weaponInfo, Number + 1);
        Show(v, v, Number == 9 ? max : 0f);
    }

    public void changepro(float current, float upgraded, float max, float color, Attribute attr, float fire)
    {
        Show(current, upgraded, max);
        if (upText != null) upText.gameObject.SetActive(upgraded != current);
    }

    public void textclose()
    {
        if (upText != null) upText.gameObject.SetActive(false);
    }

    private void Show(float current, float upgraded, float max)
    {
        valueText.text = current.ToString();
        if (upText != null) upText.text = upgraded.ToString();
        if (max > 0)
        {
            bar.fillAmount = Mathf.Clamp01(current / max);
            if (upBar != null) upBar.fillAmount = Mathf.Clamp01(upgraded / max);
        }
    }
}
