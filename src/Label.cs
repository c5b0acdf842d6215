/*
 * Drives a sibling UI Text in one of two modes. In key mode, the string comes from Localization
 * using WordKey. In literal mode, a string assigned through Text is used. Each refresh writes the
 * text and, when the text uses the regular font with Bold style, switches it to the dedicated bold
 * font.
 */
using UnityEngine;
using UnityEngine.UI;

using Ixvovik;

public class Label : MonoBehaviour
{
	[SerializeField]
	public string WordKey = Localization.defaultKey;

	[SerializeField]
	public bool isLockFont;

	private Text _originalText;
    public Text OriginalText
    {
        get
        {
            return _originalText;
        }
    }
    
    private string _text;

    /// <summary>
    /// Assigning here switches to literal mode, so later ReLoadText calls keep this string instead
    /// of looking up WordKey.
    /// </summary>
    public string Text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
            _isUseKey = false;
            RefreshText();
        }
    }

    /// <summary>
    /// Assigning here switches back to key mode and immediately re-localizes.
    /// </summary>
    public string Key
    {
        get
        {
            return WordKey;
        }
        set
        {
            WordKey = value;
            _isUseKey = true;
            RefreshText();
        }
    }

    void Awake()
    {
        RefreshText();
    }

    /// <summary>
    /// Starts true, so Awake localizes the serialized WordKey.
    /// </summary>
    private bool _isUseKey = true;

    public void ReLoadText()
    {
        RefreshText();
    }

    private void RefreshText()
    {
        if(_isUseKey)
        {
            _text = Localization.Instance.GetText(WordKey);
        }

        if (_originalText == null)
        {
            _originalText = this.transform.GetComponent<Text>();
        }
		if (_originalText != null) {
			_originalText.text = _text;           
            Font orgFont = _originalText.font;
            FontStyle orgFontStyle = _originalText.fontStyle;
                                    
            // Both fonts are static and loaded once, then shared by every Label.
            if (f_or == null)
                f_or = Resources.Load("Fonts/Oswald-Regular", typeof(Font)) as Font;

			if (f_orb == null)
				f_orb = Resources.Load("Fonts/Oswald-Bold", typeof(Font)) as Font;  
		
            FontStyle fontstyle = new FontStyle();     
			// new FontStyle() is the enum default, Normal. The bold face is therefore provided by
			// the bold font file rather than by a synthetic bold style.
			if(orgFont == f_or && orgFontStyle ==  FontStyle.Bold)
			{
				_originalText.font = f_orb;
				_originalText.fontStyle = fontstyle;  				
			}
		}
    }

    private static Font f_or = null;
	private static Font f_orb = null;
}
