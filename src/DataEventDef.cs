/**
 * 数据事件定义
*/
public class DataEventDef
{
    #region Attribute

    /// <summary>
    /// Like every key here, this is a static field that is neither const nor readonly, so its value
    /// is read at run time and any code can reassign it.
    /// </summary>
    public static string Data_GoldChanged = "Data_GoldChanged";/*金币改变*/

    public static string Data_DiamondChanged= "Data_DiamondChanged";/*钻石改变*/

    /// <summary>
    /// The value differs from the field name, so a sender or listener that writes the literal
    /// "ShowLevelEP" uses this same key.
    /// </summary>
    public static string Data_EPChanged = "ShowLevelEP";/*活力值改变*/

    public static string Data_Exp_LvChanged = "Data_Exp_LvChanged";/*经验或等级改变*/

    #endregion

    #region Storage

    public static string Data_Storage_Prop_CountChanged = "Data_Storage_Prop_CountChanged";/*背包道具数量改变*/

    #endregion
    #region Mask

    public static string Data_PlayerModuleStatus_Change = "Data_PlayerModuleStatus_Change";/*玩家模块开关*/

    #endregion

    #region Friend

    public static string Data_Friend_Add = "Data_Friend_Add";/*添加好友*/

    public static string Data_Friend_Del = "Data_Friend_Del";/*删除好友*/

    #endregion

    #region  Challenge Total Score  

    public static string Data_Challenge_TotalScore_Changed = "Data_Challenge_TotalScore_Changed";/*挑战总积分改变*/

    #endregion

    #region Task

    public static string Data_Task_Change = "Data_Task_Change";//签到及累计签到数据改变

    #endregion
}
