/*
 * Loops a DOTween animation on this object while it is enabled. OnEnable records the local
 * position and calls Move, and each cycle's final OnComplete calls Move again. With IsMove false
 * it pulses the Image alpha between 1 and 0.3. Otherwise MoveType picks a back-and-forth slide, a
 * one-way slide that snaps back, or StartRotate, which spins each _rotate transform in turn.
 * OnDisable kills these tweens and restores the recorded position.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class IconMove : MonoBehaviour {

	public bool IsMove;
	public Transform[] _rotate;

	public enum type
	{
		left,
		right,
		top,
		down,
		rotate,
		move
	};
	public type MoveType;

	int rotateIndex;
	public float time = 0.5f;
	public float value = 10;
	Vector3 pos = new Vector3 ();
	float angles = 720;

	float WaiteTime = 1;
	
	void OnEnable()
	{
		pos = transform.localPosition;
		Move ();
	}

	void OnDisable()
	{
		transform.DOKill ();
		DOTween.Kill (this);
		Image image = GetComponent<Image> ();
		if (image != null) image.DOKill ();
		transform.localPosition = pos;
	}


	// Update is called once per frame
	void Update () {
	
	}

	public void Move()
	{
		
			// The fade path needs an Image component on this object.
			if (!IsMove)
			{
				Color color = GetComponent<Image> ().color;
				color.a = 1;
				GetComponent<Image> ().color = color;
				color.a = 0.3f;
				transform.GetComponent<Image> ().DOColor (color, time).OnComplete (() => {
				color.a = 1;
				transform.GetComponent<Image> ().DOColor (color, time).OnComplete (() => {
				Move ();     
				});

				});
			}
			else
			{
				switch (MoveType)
				{
				case type.left:
					// Each leg moves by value from the position at that moment; OnDisable resets
					// the position to pos.
					transform.DOLocalMoveX (transform.localPosition.x + value, time).OnComplete (() => {
						transform.DOLocalMoveX (transform.localPosition.x - value, time).OnComplete (() => {
							Move (); 
						});
					});
					break;
				case type.right:
					transform.DOLocalMoveX (transform.localPosition.x - value, time).OnComplete (() => {
						transform.DOLocalMoveX (transform.localPosition.x + value, time).OnComplete (() => {
							Move ();
						});
					});
					break;
				case type.top:
					transform.DOLocalMoveY (transform.localPosition.y + value, time).OnComplete (() => {
						transform.DOLocalMoveY (transform.localPosition.y - value, time).OnComplete (() => {
							Move ();
						});	
					});
					break;
				case type.down:
					transform.DOLocalMoveY (transform.localPosition.y - value, time).OnComplete (() => {
						transform.DOLocalMoveY (transform.localPosition.y + value, time).OnComplete (() => {
							Move ();
						});
					});
					break;
				case type.rotate:
					StartRotate ();
					break;
				case type.move:
					Vector3 startPos = transform.localPosition;
					// After sliding by value, the object snaps back to startPos so the slide
					// repeats in one direction.
					transform.DOLocalMoveX(transform.localPosition.x + value , time).OnComplete (() => {
						transform.localPosition = startPos;
						Move();
					});
					break;
				}  
			}
		
	}


	public void StartRotate()
	{
		// Tweens the current transform's euler angles to (0,720,0) over time, then resets them to
		// zero. A WaiteTime-long tween to zero then acts as a pause before the next index.
		// SetTarget(this) lets OnDisable's DOTween.Kill(this) stop both tweens.
		DOTween.To (() => {
			return	_rotate [rotateIndex].eulerAngles;



		}, temp => {
			_rotate [rotateIndex].eulerAngles = temp;



		}, new Vector3(0,angles,0), time).SetTarget (this).OnComplete (() => {
			_rotate [rotateIndex].eulerAngles = new Vector3(0,0,0);
			DOTween.To (() => {
				return	_rotate [rotateIndex].eulerAngles;



			}, temp => {
				_rotate [rotateIndex].eulerAngles = temp;



			}, new Vector3(0,0,0), WaiteTime).SetTarget (this).OnComplete (() => {
					rotateIndex++;
					// Wrapping to 0 cycles through all transforms; an empty _rotate throws at the
					// first access.
					if (rotateIndex == _rotate.Length)
					{
						rotateIndex = 0;
					}
					StartRotate ();
				});
			});
	}


}
