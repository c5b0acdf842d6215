/*
 * Popup for putting an item into one of two skill slots: Init takes the item id and panel type,
 * then draws the current skill icons. Each button asks StorageManager to change its slot and
 * redraws on success.
 */
using Ixvovik;
using UnityEngine.UI;
using UnityEngine;

public class ReplacePage : PopPageBase {
    int _id;
    int _type; // 1 技能面板 2 道具面板
    public Image _leftBtnImage;
    public Image _rightBtnImage;
    public override void Init(params object[] options)
    {
        base.Init(options);
        // options must hold at least two boxed ints, id then type; a missing or non-int entry
        // throws before RefreshUI runs.
        _id =(int) options[0];
        _type = (int) options[1];
        RefreshUI();
    }
    public void RefreshUI(){
        if (_type == 1){
            // Each icon comes from the Props record keyed by the role's current primary or
            // secondary skill id, so it shows srvData as it stands when called.
            _leftBtnImage.overrideSprite = ResUtil.GetItemBigIconById(DAO<Props>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill).icon);
            _rightBtnImage.overrideSprite = ResUtil.GetItemBigIconById(DAO<Props>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill).icon);
        }else if(_type ==2){
        }
    }


    public void LeftBtnClick(){
        if(_type ==1){
            // The third argument picks the slot, 1 here for the first skill; the icons refresh
            // only in the success callback.
            StorageManager.Instance.ReqItemSkillChange(_id,UserRoleManager.Instance.userRoleInfo.srvData.id,1,1,()=>{
                RefreshUI();
            },(ec,em)=>{

            });
        }
    }
    public void RightBtnClick(){
        if(_type ==1){
            // Same request as the left button, with 2 selecting the second skill slot.
            StorageManager.Instance.ReqItemSkillChange(_id,UserRoleManager.Instance.userRoleInfo.srvData.id,2,1,()=>{
                RefreshUI();
            },(ec,em)=>{

            });
        }
    }

    public void OnClickClose(){
        Close();
    }
}
