/*
 * On Awake, fills in the RectTransform if unset, sets an internal scale to 1 or _localScale
 * depending on Booter._defaultScale, then resets localScale to one.
 */
using UnityEngine;
using UnityEngine.UI;

//此类必须加在父控件上
public class AdaptiveScale : MonoBehaviour
{
	public RectTransform rectTransform;
	public float _localScale = 1f;

	//实际的自适应比例
	private float _realScale = 1f;

	void Awake()
	{
		if (rectTransform == null)
		{
			rectTransform = gameObject.GetComponent<RectTransform>();
		}
		
		if (Booter._defaultScale <= 1f)
		{
			_realScale = 1f;
		}
		else
		{
			_realScale = _localScale;
		}
		rectTransform.localScale = new Vector3(1f, 1f, 1);
	}
}
