/*
 * Shows a player's name, an optional title and a hidden killer badge. Awake looks up the child
 * Text and Image objects by path and clears them, so it must run before SetName or
 * ShowKillerTitle.
 */
namespace Ixvovik
{
    using UnityEngine;
	using UnityEngine.UI;

	public class UserNameAndTitle : MonoBehaviour 
	{
		private GameObject _titleRoot;
		private Text _name;
		private Text _title;
		private Image _killer;
		
		private float _timeCount = 0f;
		
		void Awake () 
		{
			_titleRoot = this.transform.Find("Title").gameObject;
			_title = this.transform.Find("Title/Text").GetComponent<Text>();
			_title.text = string.Empty;

			_name = this.transform.Find("Name/Text").GetComponent<Text>();
			_name.text = string.Empty;

			_killer = this.transform.Find("Killer").GetComponent<Image>();
			_killer.enabled = false;
		}

		public void SetName(string nname,string ntitle)
		{
			_name.text = nname;
			// Only the exact empty string hides the title row; null takes the else branch and
			// shows the row with null text.
			if(ntitle == string.Empty)
			{
				_titleRoot.SetActive(false);
			}
			else
			{
				_titleRoot.SetActive(true);
				_title.text = ntitle;
            }
        }

		public void ShowKillerTitle()
		{
			if(!_killer.enabled)
			{
				_killer.enabled = true;
			}
		}
		
		void Update ()
		{
			if(_timeCount>0f)
			{
				_timeCount-=Time.deltaTime;
				if(_timeCount<=0f)
				{
					_killer.enabled = false;
                }
            }
        }
    }
}
