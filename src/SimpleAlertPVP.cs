/*
 * Same match-wait timer as the GVE panel, but cancelling sends the auto-match cancel event. Init
 * must run first so the countdown starts from 20 and the matching music plays. Disabling the panel
 * stops the music.
 */
using UnityEngine;
using UnityEngine.UI;

	public class SimpleAlertPVP : MonoBehaviour
	{
		public Text _counter;
		private float _timeCount;
		private float _showTime = 20f;
		private float _minShowTime = 10f;
		public Button _cancelButton;
		public GameObject _1v1;
		public GameObject _2v2;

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
				if (deltaTime > 30f / 100)
				{
					deltaTime = 30f / 100;
				}

				_timeCount -= deltaTime;

				// _timeCount drops below -20 only after 40 elapsed seconds. From then on, every
				// frame sends the cancel event until the panel is disabled or removed.
				if (_timeCount < -20f)
				{
					OnCancel();
				}

				// Elapsed time below ten seconds gets a padding zero, so 3 elapsed reads 0:03 and
				// 12 reads 0:12.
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
			EventDispatcher.SendEvent("AutomatchCancel");
		}

		public void OnDisable()
		{
			UIAudioManager.Instance.StopBgMusic();
		}
	}
