/*
 * Skins a two-ended background: it picks round or square end sprites from the corner type and
 * tints both ends with the color mapped from the PropColor value. The view is redrawn only through
 * SetColor and SetCorner, each of which stores its value and refreshes at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PropColorBgWidget : UIBehaviour
{
	public enum Corner
	{
		Round,

		Square
	}

	public Image left;
	public Image right;
	public Image mid;
	[SerializeField]
	private Corner cornerType;
	[SerializeField]
	private PropColor propColor = PropColor.White;

	[Header("----- Image Resouces -----")]

	public Sprite roundLeft;
	public Sprite roundRight;
	public Sprite SquareLeft;
	public Sprite SquareRight;
	public Sprite midSprite;

	public void SetColor(PropColor color)
	{
		propColor = color;
		RefreshUI();
	}

	public void SetCorner(Corner corner)
	{
		cornerType = corner;
		RefreshUI();
	}

	private void RefreshUI()
	{
		var leftSprite = (cornerType == Corner.Round) ? roundLeft : SquareLeft;
		var rightSprite = (cornerType == Corner.Round) ? roundRight : SquareRight;

		if (left != null)
		{
			// overrideSprite leaves the image's assigned sprite as it is, so switching the corner
			// type back and forth only swaps the override.
			left.overrideSprite = leftSprite;
			left.color = Ixvovik.ResUtil.GetColorByPropColor ((int)propColor);
		}
		if (right != null)
		{
			right.overrideSprite = rightSprite;
			right.color = Ixvovik.ResUtil.GetColorByPropColor ((int)propColor);
		}
	}
}
