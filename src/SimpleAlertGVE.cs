/*
 * Match-wait panel. Init resets the timer, locks the cancel button and switches the background
 * music. Update then shows elapsed seconds as 0:SS and, once forty seconds have passed, sends the
 * GVE cancel event on every frame. Disabling the panel stops the music.
 */
using UnityEngine;
using UnityEngine.UI;

	public class SimpleAlertGVE : MonoBehaviour
	{
		public Text _counter;
		private float _timeCount;
		private float _showTime = 20f;
		private float _minShowTime = 10f;
		public Button _cancelButton;

		public void Init()
		{
			_timeCount = _showTime;
			_counter.text = ((int)_timeCount).ToString();
			_cancelButton.interactable = false;
			UIAudioManager.Instance.StopBgMusic();
			UIAudioManager.Instance.PlayBgMusic(UIAudioDefs.Ef_PK_Match_Loading);
		}

		public void Update()
		{
			if (enabled)
			{
				float deltaTime = Time.unscaledDeltaTime;
				// Frame time is capped at 0.3 s, so a stall advances the timer by at most that
				// much.
				if (deltaTime > 30f / 100)
				{
					deltaTime = 30f / 100;
				}

				_timeCount -= deltaTime;

				if (_timeCount < -20f)
				{
					OnCancel();
				}

				// The label shows elapsed time as 20 - _timeCount. With 15 left it reads 0:05;
				// with 5 left it reads 0:15.
				if (_timeCount >= 10f)
				{
					_counter.text = "0:0" + ((int)(20f - _timeCount)).ToString();
				}
				else
				{
					_counter.text = "0:" + ((int)(20f - _timeCount)).ToString();
				}
			}
		}

		public void OnCancel()
		{
			EventDispatcher.SendEvent("GVECancel");
		}

		public void OnDisable()
		{
			UIAudioManager.Instance.StopBgMusic();
		}
	}
