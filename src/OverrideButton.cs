/*
 * Relays pointer events on a UI element to three UnityEvents set in the inspector. Pressing fires
 * m_OnLongpress at once, releasing fires m_OnUp, and a completed click fires m_OnClick.
 * SetHighLight swaps the sprite shown by _image and is independent of the pointer handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OverrideButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,
    IPointerExitHandler, IPointerClickHandler
{
    private bool isPointDown;
    private float lastInvokeTime;
    public float interval = 0.1f;
    [SerializeField] private UnityEngine.Events.UnityEvent m_OnLongpress = new UnityEngine.Events.UnityEvent();
    [SerializeField] private UnityEngine.Events.UnityEvent m_OnUp = new UnityEngine.Events.UnityEvent();
    [SerializeField] private UnityEngine.Events.UnityEvent m_OnClick = new UnityEngine.Events.UnityEvent();
    public Image _image;
    public Sprite _highLightSprite;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Fires on the press itself, with no hold time checked, before the pressed state and its
        // time are recorded.
        m_OnLongpress.Invoke();
        isPointDown = true;
        lastInvokeTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_OnUp.Invoke();
        isPointDown = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        m_OnClick.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointDown = false;
    }

    /// <summary>
    /// 设置按钮的状态
    /// </summary>
    /// <param name="toHighLight">If set to <c>true</c> to high light.</param>
    public void SetHighLight(bool toHighLight)
    {
        // overrideSprite is drawn in place of the Image's own sprite, and assigning null falls
        // back to that sprite, so the base sprite is never lost.
        if (toHighLight) 
        {
            _image.overrideSprite = _highLightSprite;
        }
        else 
        {
            _image.overrideSprite = null;
        }
    }
}
