/*
 * Flies a skill icon across the screen and then removes itself. Init picks the sprite for a skill
 * id and stores the count, and PlayAni starts a straight move between two points. LateUpdate
 * advances the move until duration elapses, then passes the id and count to the callback and
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickSkillItemAni : MonoBehaviour
{
    public Image skillIcon;
    public Sprite[] iconSprites;

    private int _skillId;
    private int _count;

    public float duration = 0.8f;
    private Vector3 _posFrom;
    private Vector3 _posTo;
    private Vector3 _curPos;
    private System.Action<int, int> _completedCallback;
    private bool _isDirty;
    private float _elapse;
    private RectTransform _rectTrans;

    private void Awake()
    {
        _rectTrans = transform.GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        if (_isDirty)
        {
            _elapse += Time.deltaTime;
            if (_elapse >= duration)
            {
                transform.position = _posTo;
                if (_completedCallback != null)
                {
                    _completedCallback(_skillId, _count);
                }
                ResetData();
                Destroy(this.gameObject);
            }
            else
            {
                // Interpolation is linear in x and y, while z keeps posFrom's value through
                // _curPos. Example: with duration 0.8 and 0.4 s elapsed, the icon is halfway.
                _curPos.x = _posFrom.x + (_posTo.x - _posFrom.x) * _elapse / duration;
                _curPos.y = _posFrom.y + (_posTo.y - _posFrom.y) * _elapse / duration;
                transform.position = _curPos;
            }
        }
    }

    public void Init(int skillId, int count)
    {
        // Resetting stops any running flight, so PlayAni is needed to start a new one.
        ResetData();

        this._skillId = skillId;
        this._count = count;

        Sprite spr = GetSkillSpriteById(skillId);
        if (spr != null && spr != null)
        {
            skillIcon.overrideSprite = spr;
        }
    }

    public void PlayAni(Vector3 posFrom, Vector3 posTo, System.Action<int, int> completedCallback)
    {
        this._posFrom = posFrom;
        this._posTo = posTo;
        this._completedCallback = completedCallback;

        _curPos = _posFrom;
        _isDirty = true;
        transform.position = _curPos;
    }

    private Sprite GetSkillSpriteById(int skillId)
    {
        Sprite sprite = null;

        // Unlisted ids return null and Init then keeps the current sprite. Ids 1004 and 1007 share
        // the fourth sprite, so iconSprites needs at least four entries.
        switch (skillId)
        {
            case 1001:
                sprite = iconSprites[0];
                break;
            case 1002:
                sprite = iconSprites[1];
                break;
            case 1003:
                sprite = iconSprites[2];
                break;
            case 1004:
                sprite = iconSprites[3];
                break;
            case 1007:
                sprite = iconSprites[3];
                break;
            default:
                break;
        }

        return sprite;
    }

    private void ResetData()
    {
        _curPos = Vector2.zero;
        _elapse = 0;
        _isDirty = false;
        _completedCallback = null;
    }


    private void Test()
    {
         _isDirty = true;
    }
}
