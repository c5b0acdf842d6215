/*
 * Holds pending PvP and GvE friend invitations in two lists and lets callers remove them; the
 * getters hand out the live lists, so callers see and can change the same lists. Instance resolves
 * through GameRoot and is null while GameRoot is absent. The three data classes are filled by
 * LitJson, which matches JSON keys to their public field names.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class NotifyMsgManager : MonoBehaviour
{
  public List<PvpInviteFriendNotifyData> InviteFriendNotifyList{
    get {
      return _inviteFriendNotifyList;
    }
  }
  public List<GvEInviteFriendNotifyData> GvEInviteFriendNotifyList{
    get {
      return _gveInviteFriendNotifyList;
    }
  }
  
  private List<PvpInviteFriendNotifyData> _inviteFriendNotifyList = new List<PvpInviteFriendNotifyData>();
  private List<GvEInviteFriendNotifyData> _gveInviteFriendNotifyList = new List<GvEInviteFriendNotifyData>();

  public static NotifyMsgManager Instance
  {
    get {
      if (GameRoot.Instance != null) {
        return GameRoot.Instance.notifyMsgManager;
      }
      return null;
    }
  }

  public void Init()
  {
  }

  private void Awake()
  {
  }


  private void OnDestroy()
  {
  }

  /// <summary>
  /// 移除指定的item
  /// </summary>
  public void RemoveInviteFriendNotify(PvpInviteFriendNotifyData item)
  {
    // List.Remove compares by reference here, since the class does not override Equals, and drops
    // only the first match.
    _inviteFriendNotifyList.Remove(item);
  }


  /// <summary>
  /// GvE
  /// </summary>
  public void RemoveGvEInviteFriendNotify(int fromId)
  {
    RemoveGvEInviteFriendNotifyWithFromId(fromId);
  }
  
  private void RemoveGvEInviteFriendNotifyWithFromId(int fromId)
  {
    // Only the first invitation from that sender is removed; later ones with the same from_id
    // stay.
    for (int i=0;i < _gveInviteFriendNotifyList.Count;i++) {
      if (_gveInviteFriendNotifyList[i].from_id == fromId) {
        _gveInviteFriendNotifyList.RemoveAt(i);
        break;
      }
    }
  }

    
}

public class PvpInviteFriendNotifyData
{
  public int type;
  public int room;
  public int from_id;
  public int gid;
  
  public static PvpInviteFriendNotifyData CreateWithJson(string json)
  {
    // Keys missing from the JSON leave the matching int fields at 0.
    PvpInviteFriendNotifyData data = JsonMapper.ToObject<PvpInviteFriendNotifyData>(json);
    return data;
  }
}

public class AddFriendNotifyData
{
  public int player_id;
  public int friend_id;
  
  public static AddFriendNotifyData CreateWithJson(string json)
  {
    AddFriendNotifyData data = JsonMapper.ToObject<AddFriendNotifyData>(json);
    return data;
  }
}

public class GvEInviteFriendNotifyData
{
  public int type;
  public int room;
  public int from_id;
  public int gid;
  public int stage;
  
  public static GvEInviteFriendNotifyData CreateWithJson(string json)
  {
    GvEInviteFriendNotifyData data = JsonMapper.ToObject<GvEInviteFriendNotifyData>(json);
    return data;
  }
}
