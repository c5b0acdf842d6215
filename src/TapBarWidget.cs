/*
 * Tab bar over a set of buttons. Init attaches one click listener per button and caches each
 * button's own sprite. Selection works by swapping override sprites: the chosen index shows its
 * select sprite and the rest show their cached normal ones. A click updates the index and then
 * calls the delegate with that index and its button. ReLoad reruns Init, which first removes the
 * listeners it added earlier so they do not stack.
 */
using UnityEngine;
using UnityEngine.UI;

	public class TapBarWidget : MonoBehaviour
	{
		public Button[] _buttons;
		public Sprite[] _selects;

		[Action(typeof(void), new System.Type[] {typeof(int), typeof(Button)})]
		public TapBarAction _clickDelegate;

		private int _currIdx;
		private Sprite[] _normalSpr;
		private UnityEngine.Events.UnityAction[] _delegate;

		public void SetIndex(int idx)
		{
			_currIdx = idx;
			Refresh();
		}

		public void SetClickDelegate(System.Action<int, Button> dg)
		{
			_clickDelegate = new TapBarAction();
			_clickDelegate.InitWithAction(dg);
		}

		public void ReLoad(int idx = 0)
		{
			Init(idx);
		}

		private void Reset()
		{
			if (_delegate != null)
			{
				for (int i = 0; i < _buttons.Length; ++i)
				{
					if (i < _delegate.Length)
					{
						_buttons[i].onClick.RemoveListener(_delegate[i]);
					}
				}
			}

			_normalSpr = null;
			_delegate = null;
			_currIdx = 0;
		}

		private void Awake()
		{
			Init(_currIdx);
		}

		private void Init(int index = 0)
		{
			Reset();

			if (_buttons != null && _buttons.Length > 0)
			{
				_normalSpr = new Sprite[_buttons.Length];
				_delegate = new UnityEngine.Events.UnityAction[_buttons.Length];
				for (int i = 0; i < _buttons.Length; ++i)
				{
					// Each lambda needs its own copy of the index. Capturing i would share one
					// variable across all iterations and pass its final value, _buttons.Length, to
					// every click.
					int tmp = i;
					_delegate[i] = () => { OnClick(tmp); };
					_buttons[i].onClick.AddListener(_delegate[i]);
					// Cached from sprite rather than overrideSprite, so rerunning Init after a
					// selection still picks up the normal sprite.
					_normalSpr[i] = _buttons[i].image.sprite;
				}

				_currIdx = index;
				Refresh();
			}
		}

		private void OnClick(int idx)
		{
			_currIdx = idx;
			Refresh();
			if (_clickDelegate != null)
			{
				_clickDelegate.Execute(_currIdx, _buttons[_currIdx]);
			}
		}

		private Sprite GetSelectSprite(int idx)
		{
			if (_selects.Length <= 0)
			{
				return null;
			}

			// An index past the end of the select list falls back to the first select sprite. An
			// empty list gives null, and the button keeps its current look.
			return idx >= _selects.Length ? _selects[0] : _selects[idx];
		}

		private Sprite GetNormalSprite(int idx)
		{
			return _normalSpr == null ? null : _normalSpr[idx];
		}

		private void Refresh()
		{
			SwitchSelect();
		}

		private void SwitchSelect()
		{
			for (int i = 0; i < _buttons.Length; ++i)
			{
				if (_currIdx == i)
				{
					var spr = this.GetSelectSprite(i);
					if (spr != null)
					{
						_buttons[i].image.overrideSprite = spr;
					}
				}
				else
				{
					var spr = this.GetNormalSprite(i);
					if (spr != null)
					{
						_buttons[i].image.overrideSprite = spr;
					}
				}
			}
		}
	}
