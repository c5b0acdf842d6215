/*
 * Plays background music on one AudioSource and effects on a fixed pool of AudioSources, all added
 * to this GameObject in Awake. Effects are requested with an EffectHandler: PlayEffect looks up
 * the id's path and its per-id play cap loaded from the audio config, claims a free pool slot, and
 * records the handler under that slot index. Slots are freed by StopEffect, StopAllEffect, or
 * Update once a source stops playing. Each release lowers that id's active count, so the cap can
 * admit new plays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik {
	public class AudioManager : MonoBehaviour {
        /// <summary>
        /// Set in Start from the PVE camera; PlayWithDistance reads it, so distance-based playback
        /// before Start would hit a null reference.
        /// </summary>
        private Transform _cameraTransform;
        public AudioResourceDic _resourceDic;
        public AudioClip _backgroundClip;
        public AudioClip _winClip;
		public AudioClip _loseClip;

		public static readonly string playWinEvent = "PlayWin";
		public static readonly string playLoseEvent = "PlayLose";

		private static AudioManager _instance;
		public static AudioManager Instance { get { return _instance; } }

		private AudioSource _backgroundAudiosource;
		private List<AudioSource> _effectAudiosources;
		/// <summary>
		/// Maps a pool slot index to the handler using it; a key being present is what marks the
		/// slot as taken.
		/// </summary>
		private Dictionary<int, EffectHandler> _usedHandlers;

		/// <summary>
		/// Read once in Awake to size the pool; changing it later neither adds nor removes sources.
		/// </summary>
		public int effectTrack = 50;

		private Dictionary<string, string> _pathDic;
		private Dictionary<string, int> _trackDic;
		/// <summary>
		/// Per-id count of claimed slots, compared against the cap in _trackDic.
		/// </summary>
		private Dictionary<string, int> _onPlayDic;
		private Dictionary<string, AudioClip> _clipDic;
		private void Awake() {
			_instance = this;
			_backgroundAudiosource = gameObject.AddComponent<AudioSource>();
			_usedHandlers = new Dictionary<int, EffectHandler>();
			// _trackDic is created here, before InitDic runs, because InitDic fills it.
			_trackDic = new Dictionary<string, int>();
			_onPlayDic = new Dictionary<string, int>();

			_effectAudiosources = new List<AudioSource>();
			for (int i = 0; i < effectTrack; i++) {
				AudioSource source = gameObject.AddComponent<AudioSource>();

				_effectAudiosources.Add(source);
			}
			InitDic();
			PlayBackground(true);
		}

        private void Start()
        {
            _cameraTransform = PVECameraController.Instance.Core.transform;
        }

        private void InitDic() {
			_pathDic = new Dictionary<string, string>();
			_clipDic = new Dictionary<string, AudioClip>();

            // If the config fails to load or is empty, the dictionaries stay empty and every
            // PlayEffect call stops at the missing path.
            AudioResourceDic audios = ResManager.GetInstance().Load("Data/AudioConfig") as AudioResourceDic;
            if (audios != null && audios.audios != null) {
				for (int i = 0; i < audios.audios.Length; i++) {
					// Dictionary.Add throws on a repeated id, which aborts InitDic and the rest of
					// Awake.
					_pathDic.Add(audios.audios[i].id, audios.audios[i].path);
					_trackDic.Add(audios.audios[i].id, audios.audios[i].maxTrack);
					_clipDic.Add(audios.audios[i].id, audios.audios[i].audioClip);
                }
			}
		}

        public void PlayWithDistance(EffectHandler handler, Transform audio_transform, bool isLoop = false)
        {
            // Squared distance: at 30 units 900 gives volume 0.44. Anything closer than 20 units
            // is set to 600, giving 0.67, while exactly 20 units gives 1.0.
            float tmp = (audio_transform.position - _cameraTransform.position).sqrMagnitude;
            if (tmp < 400) tmp = 600;
            float vol = 400f / tmp;
                
            PlayEffect(handler, isLoop, vol);
        }
		public EffectHandler PlayEffect(EffectHandler handler, bool isLoop = false, float volumn = 1) {
			// A handler that still holds a slot is returned unchanged, so calling again for a
			// playing handler does not start a second copy.
			if (handler.InstanceId > -1) {
				return handler;
			}

			string path = GetPathById(handler.EffectId);
			if (path == null) {
				Debug.LogWarning(string.Format("the audio source not exist! id : {0}", handler.EffectId));
				return handler;
			}

			handler.Path = path;

			int onPlay = 0;
			_onPlayDic.TryGetValue(handler.EffectId, out onPlay);
			int max = 0;
			// Ids never played read as 0; an id with no cap entry gets max 0 and never plays.
			_trackDic.TryGetValue(handler.EffectId, out max);
			if (onPlay >= max) {
				return handler;
			}

			// Takes the first source with no handler, and only then raises the count. The slot
			// stays claimed until StopEffect, StopAllEffect or Update frees it.
			for (int i = 0; i < _effectAudiosources.Count; i++) {
				if (!CheckOnPlay(i)) {
					IncreaseAudioPlayCount(handler.EffectId);
					handler.InstanceId = i;
					_usedHandlers.Add(i, handler);
					// The clip is loaded from the configured path, not taken from _clipDic. If
					// loading fails the slot stays claimed, and Update frees it on the next frame
					// because the source is not playing.
					PlayEffectWithFullPath(handler.Path, _effectAudiosources[i], isLoop, volumn);
					break;
				}
			}

			// When every source is taken, the handler comes back with InstanceId still -1.
			return handler;
		}

		private bool CheckOnPlay(int index) {
			return _usedHandlers.ContainsKey(index);
		}

		private void PlayEffectWithId(string audio_id, AudioSource source, bool isLoop, float volumn)
        {
			AudioClip clip;
			_clipDic.TryGetValue(audio_id, out clip);
			if(clip == null) {
				Debug.LogWarning(string.Format("the effect sound not exist {0}", audio_id));
				return;
			}

			if (source != null) {
				source.volume = volumn;
				source.clip = clip;
				source.loop = isLoop;
				source.Play();
			}
		}
		private int IncreaseAudioPlayCount(string audio_id) {
			int val = 1;
			if (!_onPlayDic.ContainsKey(audio_id)) {
				_onPlayDic.Add(audio_id, val);
			} else {
				_onPlayDic.TryGetValue(audio_id, out val);
				_onPlayDic[audio_id] = val + 1;
			}
			return _onPlayDic[audio_id];
		}

		private int DecAudioPlayCount(string audio_id) {
			int val = 0;
			_onPlayDic.TryGetValue(audio_id, out val);
			// The count is floored at zero, so an extra release cannot push it negative.
			if (val > 0) {
				_onPlayDic[audio_id] = val - 1;
			}
			return _onPlayDic[audio_id];
		}

		private string GetPathById(string audio_id) {
			string path;
			_pathDic.TryGetValue(audio_id, out path);
			if (path == null) {
				Debug.LogWarning(string.Format("the audio source not exist! id : {0}", audio_id));
			}
			return path;
		}

		public void StopEffect(EffectHandler handler) {
			// Out-of-range or -1 ids are ignored. The count is lowered only if the source still
			// exists, but the slot and the handler are released either way.
			if (handler.InstanceId > -1 && handler.InstanceId < _effectAudiosources.Count) {
				AudioSource source = _effectAudiosources[handler.InstanceId];

				if (source) {
					source.Stop();
					DecAudioPlayCount(handler.EffectId);
				}
				_usedHandlers.Remove(handler.InstanceId);
				handler.ResetInstance();
					
			}
		}

		private void PlayEffectWithFullPath(string filepath, AudioSource source, bool isLoop, float volumn) {
            AudioClip clip = ResManager.GetInstance().Load(filepath) as AudioClip;
			if (clip == null) {
				Debug.LogWarning(string.Format("the effect sound not exist: {0}", filepath));
				return;
			}

			if (source != null) {
					source.volume = volumn;
					source.clip = clip;
					source.loop = isLoop;
					source.Play();
			}
		}

		public void StopAllEffect() {
			for (int i = 0; i < _effectAudiosources.Count; i++) {
				if(_effectAudiosources[i]) {
					if(_effectAudiosources[i].isPlaying) {
						_effectAudiosources[i].Stop();
					}
				}
			}

			// The keys are copied first, because removing entries while enumerating the dictionary
			// itself would throw.
			foreach (int handlerId in new List<int>(_usedHandlers.Keys)) {
				EffectHandler handler;
				_usedHandlers.TryGetValue(handlerId, out handler);
				if (handler != null) {
					handler.ResetInstance();
					_usedHandlers.Remove(handlerId);
					DecAudioPlayCount(handler.EffectId);
				}
			}
		}

		public void PlayBackground(string filepath, bool isLoop = true)
        {
            // The result is assigned even when the load fails, leaving the source with a null
            // clip.
            AudioClip clip = ResManager.GetInstance().Load(filepath) as AudioClip;
		    _backgroundAudiosource.clip = clip;
		    _backgroundAudiosource.loop = isLoop;
		    _backgroundAudiosource.Play();
		}

		public void PlayBackground(bool isLoop = true)
        {
            _backgroundAudiosource.clip = _backgroundClip;
            _backgroundAudiosource.loop = isLoop;
            _backgroundAudiosource.Play();
		}

		public void StopBackground() {
			_backgroundAudiosource.Stop();
		}

		public void PauseBackground() {
			if (_backgroundAudiosource.isPlaying){
				_backgroundAudiosource.Pause();
			}
		}
		public void ResumeBackground() {
			if (!_backgroundAudiosource.isPlaying) {
				_backgroundAudiosource.UnPause();
			}
		}


		/// <summary>
		/// Replaces the background clip with a non-looping one; the music does not come back until
		/// PlayBackground is called again.
		/// </summary>
		public void PlayWin() {
			 _backgroundAudiosource.Stop();
			_backgroundAudiosource.clip = _winClip;
			_backgroundAudiosource.loop = false;
			_backgroundAudiosource.Play();
		}

		public void PlayLose() {
			_backgroundAudiosource.Stop();
			_backgroundAudiosource.loop = false;
			_backgroundAudiosource.clip = _loseClip;
			_backgroundAudiosource.Play();
		}

		/// <summary>
		/// Each frame, every pool source that has stopped releases its slot, resets its handler and
		/// lowers that id's count. This is how one-shot effects free themselves; looping ones hold
		/// their slot until stopped.
		/// </summary>
		private void Update() {
			for (int i = 0; i < _effectAudiosources.Count; i++) {
				AudioSource source = _effectAudiosources[i];

				if (source && !source.isPlaying){
					EffectHandler tmp;
					_usedHandlers.TryGetValue(i, out tmp);
					if (tmp != null) {
						tmp.ResetInstance();
						_usedHandlers.Remove(i);
						DecAudioPlayCount(tmp.EffectId);
					}
					// The clip is dropped from every idle source, including ones that had no
					// handler.
					if(source.clip != null) {
						source.clip = null;
					}
				}

				source = null;
			}
		}

		private void OnDestroy() {
			_effectAudiosources.Clear();
			_effectAudiosources = null;

			_usedHandlers.Clear();
			_usedHandlers = null;

			_pathDic.Clear();
			_pathDic = null;

			_trackDic.Clear();
			_trackDic = null;

			_onPlayDic.Clear();
			_onPlayDic = null;
        }

	}    	

}
