/*
 * Records the anchored position and, if present, the CanvasGroup alpha in Awake, and puts both
 * back in OnDisable, so animated offsets and fades are undone when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatorExtend : MonoBehaviour
{
    private Animator _animator;

    private RectTransform _rectTransform;

    private CanvasGroup _canvasGroup;


    private Vector2 _anchoredPosDefault;

    private float _alphaDefault;

    private void Awake()
    {
        _animator = this.transform.GetComponent<Animator>();
        // A RectTransform is required; unlike the CanvasGroup it is not null-checked before use.
        _rectTransform = this.transform.GetComponent<RectTransform>();
        _canvasGroup = this.transform.GetComponent<CanvasGroup>();
        _anchoredPosDefault = _rectTransform.anchoredPosition;

        if (_canvasGroup != null)
        {
            _alphaDefault = _canvasGroup.alpha;
        }
    }

    private void OnDisable()
    {
        _rectTransform.anchoredPosition = _anchoredPosDefault;

        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = _alphaDefault;
        }
    }
}
