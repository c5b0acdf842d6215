/*
 * Draws a masked fill bar whose value may run past 1: only the fractional part is drawn, so each
 * whole unit is one full bar. Awake anchors the mask for the chosen direction and records its full
 * size. SetProgress and SetInitProgress feed a value to SetRealProgress, which turns it into a
 * 0..1 fill and marks it dirty for Update to apply. With IsNeedAnimation, a coroutine steps the
 * value toward the target each frame, raising Full on each whole unit crossed and Completed at the
 * end.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Ixvovik;

namespace Ixvovik
{
	public class ProgressBar : MonoBehaviour
	{
		public enum EFullType
		{
			Normal,
			Special
		}

		public enum EProgressType
		{
			LeftToRight = 1,
			RightToLeft,
			DownToUp,
			UpToDown
		}

		public bool IsNeedAnimation;
		public float ProgressSpeed = 3f;
		public EProgressType ProgressType = EProgressType.LeftToRight;
		private bool _isIncrease = true;
		public bool IsNeedAudio;
		private bool _isCompleted = true;
		private RectTransform _maskTransform;
		[HideInInspector]
		public RectTransform _progressTransform;
		[HideInInspector]
		public RectTransform _progressAnimation;
		/// <summary>
		/// Fill fraction actually drawn, 0..1. _curProgress is the running value and may exceed 1.
		/// _toProgress is the animation target.
		/// </summary>
		private float _progress;
		private float _curProgress;
		private float _toProgress;
		public System.Action<float> Completed;
		public System.Action Full;
		private IEnumerator _coroutine;
		private Vector2 _offsetBase;
		private Vector2 _rectBase;
		/// <summary>
		/// Whole units already reported through Full. The next Full fires when _curProgress reaches
		/// _fullCount + 1.
		/// </summary>
		private int _fullCount;
		private bool _isDirty;
		private EFullType _fullType = EFullType.Normal;

		void Awake()
		{
			_maskTransform = transform.Find("progress_mask").GetComponent<RectTransform>();
			_progressTransform =
				transform.Find("progress_mask/progress").GetComponent<RectTransform>();
			if (transform.Find("Image") != null)
			{
				_progressAnimation = transform.Find("Image").GetComponent<RectTransform>();
				_progressAnimation.gameObject.SetActive(false);
			}

			Vector2 vec2;
			switch (ProgressType)
			{
				case EProgressType.LeftToRight:
					vec2 = new Vector2(0, 0.5f);
					_offsetBase = new Vector2(_maskTransform.rect.width, 0);
					break;
				case EProgressType.RightToLeft:
					vec2 = new Vector2(1, 0.5f);
					_offsetBase = new Vector2(_maskTransform.rect.width, 0);
					break;
				case EProgressType.DownToUp:
					vec2 = new Vector2(0, 0);
					_offsetBase = new Vector2(0, _maskTransform.rect.height);
					break;
				case EProgressType.UpToDown:
					vec2 = new Vector2(0, 1f);
					_offsetBase = new Vector2(0, _maskTransform.rect.height);
					break;
				default:
					vec2 = new Vector2(0, 0.5f);
					_offsetBase = new Vector2(_maskTransform.rect.width, 0);
					break;
			}


			_rectBase = _maskTransform.rect.size;
			_maskTransform.anchorMax = vec2;
			_maskTransform.anchorMin = vec2;
			_maskTransform.pivot = vec2;
			_progressTransform.anchorMax = vec2;
			_progressTransform.anchorMin = vec2;
			_progressTransform.pivot = vec2;
			// The mask starts with zero width and full height until the first dirty Update applies
			// a value.
			_maskTransform.sizeDelta = new Vector2(0, _rectBase.y);
		}

		// Update is called once per frame
		void Update()
		{
			if (_isDirty && _maskTransform != null)
			{
				// The mask shrinks from its recorded size by the unfilled share. A horizontal mask
				// 200 wide at 0.25 gets an offset of 150, so its width becomes 50.
				var offset = _offsetBase * (1 - _progress);
				_maskTransform.sizeDelta = _rectBase - offset;
				_isDirty = false;
			}
		}

		public void SetInitProgress(float initValue)
		{
			_curProgress = initValue;
			// Because only the integer part is kept, Full fires only when the value crosses the
			// next whole unit above the start. A start of 1.4 waits for 2.
			_fullCount = (int)initValue;

			SetRealProgress(initValue);
		}

		public void SetFullType(EFullType type)
		{
			_fullType = type;
		}

		public void SetProgress(float to)
		{
			// A repeat of the current value is skipped only when no animation is running. During
			// an animation the same target restarts the coroutine.
			if (_isCompleted)
			{
				if (Mathf.Abs(to - _curProgress) <= float.Epsilon)
				{
					return;
				}
			}

			if (IsNeedAnimation)
			{
				UpdateToProgress(to);
			}
			else
			{
				_curProgress = to;
				SetRealProgress(_curProgress);
			}
		}

		public void UpdateToProgress(float to)
		{
			_isIncrease = to > _curProgress;
			_isCompleted = false;
			_toProgress = to;
			if (_coroutine != null)
			{
				StopCoroutine(_coroutine);
			}

			_coroutine = PlayAnimation();
			// On an inactive object the coroutine is built but never started, and _isCompleted
			// stays false. Later calls with the same value are therefore not skipped.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(_coroutine);
			}
		}

		public IEnumerator PlayAnimation()
		{
			AudioSource ads = null;
			if (IsNeedAudio)
			{
				ads = UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_EXP_Increase, true);
			}

			while (!_isCompleted)
			{
				if (!_isIncrease)
				{
					// Each frame moves by 1/ProgressSpeed of a unit per second. With the default
					// of 3, one full bar takes three seconds.
					_curProgress -= Time.deltaTime / ProgressSpeed;
					if (_curProgress <= _toProgress)
					{
						_curProgress = _toProgress;
						_isCompleted = true;
					}
				}
				else
				{
					_curProgress += Time.deltaTime / ProgressSpeed;

					if (_curProgress >= _toProgress)
					{
						_curProgress = _toProgress;
						_isCompleted = true;
					}

					// Whole units are counted only while rising and only while Full has a
					// listener. At most one Full is raised per frame.
					if (Full != null)
					{
						if (_curProgress >= 1f * (_fullCount + 1))
						{
							_fullCount++;
							Full();
						}
					}
				}

				SetRealProgress(_curProgress);

				if (_isCompleted)
				{
					if (Completed != null)
					{
						// Completed receives the drawn fraction, not the running value.
						Completed(_progress);
					}
				}

				yield return 0;
			}

			if (ads != null)
			{
				ads.Stop();
			}
		}

		private void SetRealProgress(float p)
		{
			// Zero and negative values draw an empty bar.
			if (p <= float.Epsilon)
			{
				_progress = 0;
				_isDirty = true;
				return;
			}

			_progress = p - Mathf.Floor(p);

			if (_progress <= float.Epsilon)
			{
				if (_fullType == EFullType.Special)
				{
					_progress = 0;
				}
			}

			// An exact whole value such as 2.0 has a fraction of 0. Normal draws it as a full bar
			// (1), while Special leaves it empty.
			if (_progress <= float.Epsilon)
			{
				{
					//仅低级宝物满级有这问题
					if (_fullType == EFullType.Normal)
					{
						_progress = 1;
					}
				}
			}


			_isDirty = true;
		}

		#region 操作接口

		/// <summary>
		/// Acts only when animation is enabled. It snaps to the target and raises Completed even if
		/// the bar was already there.
		/// </summary>
		public void StopAnimationToEnd()
		{
			if (IsNeedAnimation)
			{
				if (_coroutine != null)
				{
					StopCoroutine(_coroutine);
					_coroutine = null;
				}

				_isCompleted = true;
				_curProgress = _toProgress;
				SetRealProgress(_curProgress);
				if (Completed != null)
				{
					Completed(_progress);
				}
			}
		}

		#endregion
	}
}
