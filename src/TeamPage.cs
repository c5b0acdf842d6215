using UnityEngine;
using UnityEngine.UI;

public class TeamPage : MonoBehaviour {

	private Button _testBtn;


	void Awake()
	{
		// Requires a child named "btn_player" carrying a Button, or this line throws.
		_testBtn = transform.Find("btn_player").GetComponent<Button> ();
		_testBtn.onClick.AddListener (btnClicked);
	}

	// Use this for initialization
	void Start () 
	{				
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void btnClicked()
	{
		PageManager.Instance.Back ();
	}
}
