using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
    // The game's texts by key in the chosen language. They come from the static table "Localization" (columns key,
    // content_en, content_ch_s, ... content_be: SettingPage switches languages by these column names), read from the
    // tables DBListManager caches. The language index is kept in PlayerPrefs "ChangeLanguage" (as SettingPage saves it).
    public class Localization
    {
        public const string defaultKey = "";
        const string Table = "Localization";
        const string LanguagePref = "ChangeLanguage";

        static Localization _instance;
        public static Localization Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Localization();
                }
                return _instance;
            }
        }

        public CurlanguageS _curl;
        public int Language_int;
        public event Action ChangeLanguageCallBack;
        Dictionary<string, string> _texts;

        Localization()
        {
            Language_int = PlayerPrefs.GetInt(LanguagePref, 0);
            _curl = Enum.IsDefined(typeof(CurlanguageS), Language_int) ? (CurlanguageS)Language_int : CurlanguageS.en;
        }

        // The language's short name (en, ch_s ...), as file names and URLs use it.
        public string CurLanguage
        {
            get { return _curl.ToString(); }
        }

        public string GetText(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            if (_texts == null)
            {
                _texts = GetLanguagesInfo(CurLanguage);
            }
            string text;
            return _texts != null && _texts.TryGetValue(key, out text) && !string.IsNullOrEmpty(text) ? text : key;
        }

        // column is "content_" + a CurlanguageS name.
        public void ChangeLanguage(string column)
        {
            CurlanguageS lang;
            if (column == null || !column.StartsWith("content_") || !Enum.TryParse(column.Substring(8), out lang))
            {
                Debug.LogError("[Localization] unknown language " + column);
                return;
            }
            _curl = lang;
            _texts = null;
            if (ChangeLanguageCallBack != null)
            {
                ChangeLanguageCallBack();
            }
        }

        // key -> text of one language; null while the table is not loaded.
        public Dictionary<string, string> GetLanguagesInfo(string language)
        {
            List<Dictionary<string, object>> rows;
            if (!DBListManager.GameDataObjct.TryGetValue(Table, out rows) || rows == null)
            {
                return null;
            }
            string column = "content_" + language;
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (Dictionary<string, object> row in rows)
            {
                object key, text;
                if (row.TryGetValue("key", out key) && key != null && row.TryGetValue(column, out text) && text != null)
                {
                    texts[key.ToString()] = text.ToString();
                }
            }
            return texts;
        }

        // Currency sign of the prices shown: yuan for simplified Chinese, dollars otherwise (as StaticVoidCtrl prices).
        public string MoneyIcon()
        {
            return _curl == CurlanguageS.ch_s ? "¥" : "$";
        }
    }
}
