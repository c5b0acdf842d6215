/*
 * Gives a UI button press feedback and a click sound. Start caches the button's Image colour, its
 * local scale and an optional particle instance, and adds a click listener that plays a sound when
 * the sound setting is on. OnPointerDown then tweens the button into its pressed look, and
 * OnPointerUp tweens it back to the cached values. Because the release tweens use the values
 * cached in Start, Start must run before the first press. IsBattleUI and IsOnlyNeedMusic skip the
 * visual feedback but keep the sound.
 */
using DG.Tweening;
using UnityEngine;
using Ixvovik;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ButtonFK : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Chooses the pressed look: shrink, half transparency, or a tint to changecolor.
    /// </summary>
    public enum FKType
    {
        _default,
        _disappear,
        _changecolor
    }

    private Button btn;

    public FKType type = FKType._default;

    //恢复颜色
    private Color color;
    //改变的颜色
    public Color changecolor;

    //恢复原始大小
    private float scale_x;
    private float scale_y;
    private float scale_z;
    public float changetime = 0.15f;


    public bool IsBattleUI = false;

    public GameObject PS;
    public Vector3 V3;
    public float Scale;
    public int canshu;

    public bool IsOnlyNeedMusic;

    private ParticleSystem obj;

    void Start()
    {

        color = gameObject.GetComponent<Image>().color;
        btn = gameObject.GetComponent<Button>();

        if (PS != null)
        {
            // The particle copy is made once and kept hidden until each press, so pressing never
            // creates a new instance.
            obj = Instantiate(PS).GetComponent<ParticleSystem>();
            obj.transform.SetParent(btn.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.GetComponent<ParticleSystem>().startSize = Scale;
            // startSize takes Scale, while the transform is fixed at 40 on each axis.
            obj.transform.localScale = new Vector3(40, 40, 40);
            obj.gameObject.SetActive(false);
            if (canshu != 0)
            {
                obj.transform.SetSiblingIndex(canshu);
            }
        }

        //添加点下按钮的监听
        btn.onClick.AddListener(()=> {

            //播放按钮音效

            //获取音效开关
            int d = LocalDataManager.Instance.GetSettingSoundState();//玩家数据开关量
            // The click sound plays only when the stored setting is exactly 1; any other value
            // stays silent.
            if (d == 1)
            {
                if (IsBattleUI)
                {
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click_Battle);
                }
                else
                {
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click); //播放音效
                }
            }
        });

        //默认大小
        scale_x = gameObject.GetComponent<Transform>().localScale.x;
        scale_y = gameObject.GetComponent<Transform>().localScale.y;
        scale_z = gameObject.GetComponent<Transform>().localScale.z;

    }
    void Update()
    {

    }
    //点下按钮
    public void OnPointerDown(PointerEventData eventData)
    {
        //判断按钮是否可交互
        if (!btn.interactable)
        {
            return;
        }

        //检测该按钮是否会响应射线检测
        if (!gameObject.GetComponent<Image>().raycastTarget)
        {
            return;
        }

        if (IsBattleUI)
        {
            return;
        }

        if (IsOnlyNeedMusic)
        {
            return;
        }

        switch (type)
        {
            case FKType._default:
                // Stops running scale tweens without completing them, so a fast press and release
                // never stack two scale animations. Example: a base scale of 1.2 shrinks to 1.08.
                transform.DOKill(false);
                transform.DOScaleX(scale_x * 0.9f, changetime);
                transform.DOScaleY(scale_y * 0.9f, changetime);
                transform.DOScaleZ(scale_z * 0.9f, changetime);
                break;
            case FKType._disappear:
                // Keeps the cached RGB and sets alpha to 0.5, whatever the starting alpha was.
                Color newcolor = color;
                newcolor.a = 0.5f;
                transform.GetComponent<Image>().DOColor(newcolor, changetime);
                break;
            case FKType._changecolor:
                transform.GetComponent<Image>().DOColor(changecolor, changetime);
                break;
            default:
                break;
        }

        if (obj != null)
        {
            obj.gameObject.SetActive(true);
            // Stop then Play restarts the effect from its first frame on every press.
            obj.Stop();
            obj.Play();
        }
    }

    //放开按钮
    public void OnPointerUp(PointerEventData eventData)
    {
        //判断按钮是否可交互
        if (!btn.interactable)
        {
            return;
        }

        if (IsBattleUI)
        {
            return;
        }

        if (IsOnlyNeedMusic)
        {
            return;
        }

        switch (type)
        {
            // The release tweens back to the values cached in Start and makes the button
            // interactable again when the tween ends.
            case FKType._default:
                transform.DOKill(false);
                transform.DOScaleX(scale_x, changetime);
                transform.DOScaleY(scale_y, changetime);
                transform.DOScaleZ(scale_z, changetime).OnComplete(()=> {
                    btn.interactable = true;
                });
                break;
            case FKType._disappear:
                transform.GetComponent<Image>().DOColor(color, changetime).OnComplete(() => {
                    btn.interactable = true;
                });
                break;
            case FKType._changecolor:
                transform.GetComponent<Image>().DOColor(color, changetime).OnComplete(() => {
                    btn.interactable = true;
                });
                break;
            default:
                break;
        }
    }
}
