using UnityEngine;

namespace Ixvovik
{
    // Settings and flags kept on the device in PlayerPrefs under the LocalDataKey keys: music and sound switches
    // (1 on, 0 off; on by default), the saved time-zone offset (seconds, -1 when none), and per chapter whether the
    // chapter's opening story was shown.
    public class LocalDataManager : MonoBehaviour
    {
        public static LocalDataManager Instance
        {
            get { return GameRoot.Instance != null ? GameRoot.Instance.localDataManager : null; }
        }

        public void Init()
        {
        }

        public int GetSettingMusicState()
        {
            return PlayerPrefs.GetInt(LocalDataKey.SettingMusicKey, 1);
        }

        public void SaveSettingMusic(int state)
        {
            PlayerPrefs.SetInt(LocalDataKey.SettingMusicKey, state);
            PlayerPrefs.Save();
        }

        public int GetSettingSoundState()
        {
            return PlayerPrefs.GetInt(LocalDataKey.SettingSoundKey, 1);
        }

        public void SaveSettingSound(int state)
        {
            PlayerPrefs.SetInt(LocalDataKey.SettingSoundKey, state);
            PlayerPrefs.Save();
        }

        public int GetUserTimeZone()
        {
            return PlayerPrefs.GetInt(LocalDataKey.UserTimeZone, -1);
        }

        public bool GetStoryAutoNewChapterSign(int chapter)
        {
            return PlayerPrefs.GetInt(LocalDataKey.StoryAutoNewChapterSignPre + chapter, 0) == 1;
        }

        public void SaveStoryAutoNewChapterSign(int chapter, bool isShowed)
        {
            PlayerPrefs.SetInt(LocalDataKey.StoryAutoNewChapterSignPre + chapter, isShowed ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
