using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a plane or wing that unlocking a building gives: its icon and name.
/// </summary>
public class NewEquipItem : MonoBehaviour
{
    public Image iconImg;
    public Text nameText;

    public void SetData(int id, EquipType equipType)
    {
        nameText.text = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetName(id) : SingletonBase<EquipPlaneData>.Instance.GetName(id);
        string icon = equipType == EquipType.Wing ? SingletonBase<EquipWingData>.Instance.GetImg(id) : SingletonBase<EquipPlaneData>.Instance.GetImg(id);
        iconImg.sprite = SpriteManager.Instance.GetSpriteByName(icon);
        iconImg.SetNativeSize();
    }
}
