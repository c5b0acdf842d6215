/*
 * Sets this object's Image to a star sprite for rank 0 and a moon sprite for any other rank, using
 * the shadow variant when asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRankFlag : MonoBehaviour {

	public Sprite _star;
    public Sprite _starShadow;
    public Sprite _moon;
	public Sprite _moonShadow;
	private Image _image;
	
	void Awake () {
	    _image = this.GetComponent<Image>();
	}

    public void Init(int rank, bool beShadow)
    {
	    if (0 == rank)
	    {
	        _image.sprite = beShadow? _starShadow : _star;
	    }
	    else
	    {
	        _image.sprite = beShadow? _moonShadow : _moon;
	    }
    }
}
