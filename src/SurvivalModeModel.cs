/*
 * Takes drag, drop and pointer-up events for its object. OnDrag reads the pointer's movement
 * delta, but no handler changes any state.
 */
using DG.Tweening;
using FrameWork.Commercialization;
using FrameWork.Net;
using Ixvovik;
using UnityEngine;
using UnityEngine.EventSystems;
public class SurvivalModeModel : MonoBehaviour, IDragHandler, IPointerUpHandler, IDropHandler
{
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 delta = eventData.delta;
    }

    public void OnDrop(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
