/*
 * Steps a horizontal ScrollRect one cell at a time with left and right buttons, and scrolls
 * continuously while a button is held. Within 0.02 of either end, that side's button gets the
 * BlackOrWhite material. Start computes Celln, the normalized size of one step, from the child
 * count of sbox's content. The click handlers snap the position to multiples of Celln.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlidingBox : MonoBehaviour {
	//滑动框Cell滑动的函数
	private float ScVn, Celln;
	private int Count;
	private int Cells;
	public ScrollRect sc;
	public Image LeftBtn, RightBtn;
	public Material BlackOrWhite;
	private Material None;
	public GridLayoutGroup glp;
	public int CellCount = 4;
	private bool MoveLeft, MoveRight;
	public GameObject slidBoxContent,prefabs;
	public SlidingBox sbox;
	public float f;

	public void Start () {
		// Cells is how many cells the strip can scroll past beyond the visible CellCount, at least
		// 1, so Celln below stays finite and positive when every cell fits in view.
		Cells = Mathf.Max(1, sbox.slidBoxContent.transform.childCount - CellCount);
		// E.g. 8 children, CellCount 4, padding 10 and spacing 20 give Cells 4 and Celln (1 + 0.01
		// + 0.02) / 4 = 0.2575.
		Celln = (1.0f + glp.padding.left *.001f + glp.spacing.x *.001f) / Cells;
	}

	void Update () {
		// These checks run every frame, so dragging by hand updates the buttons too.
		if (sc.horizontalNormalizedPosition <= 0.02f) {
			LeftBtn.material = BlackOrWhite;
			RightBtn.material = None;
		} else {
			LeftBtn.material = None;
		}

		if (sc.horizontalNormalizedPosition >= 0.98f) {
			RightBtn.material = BlackOrWhite;
			LeftBtn.material = None;
		} else {
			RightBtn.material = None;
		}

		//滑动框Cell的平滑移动
		if (MoveLeft == true) {
			// While a button is held, the view moves 0.01 of the range per frame, clamped to 0..1,
			// so speed depends on frame rate.
			sc.horizontalNormalizedPosition -= 0.01f;
			if(sc.horizontalNormalizedPosition<=0) {
				sc.horizontalNormalizedPosition = 0;
				LeftBtn.material = BlackOrWhite;
			} else {LeftBtn.material = None;RightBtn.material = None;}
		}

		if (MoveRight == true) {
			sc.horizontalNormalizedPosition += 0.01f;
			if(sc.horizontalNormalizedPosition>=1) {
				sc.horizontalNormalizedPosition=1;
				RightBtn.material = BlackOrWhite;
			}else {RightBtn.material = None;LeftBtn.material = None;}
		}
	}
	//控制Cell的可见范围的函数
	public void Move(int clicknumint){
		// Scrolls just enough to bring cell clicknumint into view by clamping the position between
		// Celln*(index-CellCount+1) and Celln*index; e.g. Celln 0.25, CellCount 4 and index 5
		// allow 0.5 to 1.25.
		float Num = Count - CellCount + 1;
		if (sc.horizontalNormalizedPosition>Celln*(clicknumint))
			sc.horizontalNormalizedPosition = Celln*(clicknumint);
		if (Celln*(clicknumint-(CellCount-1))>sc.horizontalNormalizedPosition)
			sc.horizontalNormalizedPosition = Celln*(clicknumint-(CellCount-1));
	}

	//向左移动滑动框中的Cell
	public void OnLeftBtnClick(){
		// Releasing the button ends the hold. Here h is how far the view sits past the last step
		// boundary. On a boundary it steps a full Celln left, clamped at 0; otherwise it snaps
		// back, e.g. Celln 0.25 at 0.6 gives h 0.1 and moves to 0.5.
		MoveLeft = false;
		ScVn = sc.horizontalNormalizedPosition;
		//ScVn 当前水平位置
		float h = ScVn%Celln;
		//h 滑动框Cell中的余量
		if (h<0.01f && sc.horizontalNormalizedPosition >= h + Celln){
			sc.horizontalNormalizedPosition -= Celln;
			if (sc.horizontalNormalizedPosition < 0)
				sc.horizontalNormalizedPosition = 0;
		}
		else	sc.horizontalNormalizedPosition -= h;
	}

	//向右移动滑动框中的Cell
	public void OnRightBtnClick() {
		MoveRight = false;
		ScVn = sc.horizontalNormalizedPosition;
		// Here h is the distance to the next boundary; e.g. Celln 0.25 at 0.6 gives h 0.15 and
		// snaps to 0.75. Just short of a boundary it steps a full Celln, clamped at 1.
		float h = Celln-ScVn%Celln;
		if (h<0.01f && sc.horizontalNormalizedPosition >= (Celln - h)){
			sc.horizontalNormalizedPosition += Celln;
			if (sc.horizontalNormalizedPosition > 1)
				sc.horizontalNormalizedPosition = 1;
		}
		else	sc.horizontalNormalizedPosition += h;
	}

	//左右按钮的长按动作
	public void OnLeftPress(){MoveLeft = true;}
	public void OnRightPress(){MoveRight = true;}
}
