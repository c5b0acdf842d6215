using UnityEngine;

/// <summary>
/// UI场景的根角色，作为UI的根节点
/// </summary>
public class UISceneRoot : MonoBehaviour
{


    private GameObject _uiRoot;
    private GameObject Scenes;
	// Use this for initialization
	void Awake()
	{
        _uiRoot = gameObject;
        Screen.fullScreen = true;

    }
	
	void Start ()
	{
	    // Start runs after every Awake, so _uiRoot is already set here.
	    PageManager.Instance.EnterUIScene(_uiRoot, Scenes);
	}
}
