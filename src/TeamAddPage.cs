using UnityEngine;

/// <summary>
/// Pop-style page whose Init only forwards its options to the base page.
/// </summary>
public class TeamAddPage : PageBase
{
   
    // Use this for initialization
	public TeamAddPage():base(UIWinType.Pop)
    { 
	}
	void Start () {
		
	}

    public override void Init(params object[] options)
    {
        base.Init(options);
    }

    // Update is called once per frame
    void Update () {
		
	}

}
