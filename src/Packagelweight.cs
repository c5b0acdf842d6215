// The layout of a gift pack in PackagePopPage: Init shows the pack's name and the weapon it holds.
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class Packagelweight : MonoBehaviour
{
    public Text packName;
    public Text weaponName;
    public int packId { get; private set; }
    public int weaponId { get; private set; }

    public void Init(int packId, int weaponId)
    {
        this.packId = packId;
        this.weaponId = weaponId;
        promotion pack = DAO<promotion>.GetById(packId);
        if (pack != null) packName.text = Localization.Instance.GetText(pack.name);
        WeaponInfo wi = weaponId == 0 ? null : DAO<WeaponInfo>.GetById(weaponId);
        weaponName.text = wi != null ? Localization.Instance.GetText(wi.name) : string.Empty;
    }
}
