/*
 * Shows a 3D box preview under the scene object named Box3D and plays its drop and open
 * animations. Init must run first: it caches Box3D, loads the preview prefab through RefreshBox,
 * then takes the Animator on the "box" child and disables it until PlayDown. PlayDown shows the
 * award button when the drop clip ends. PlayOpen finds the animators again, lights the box and
 * calls StoreGetBoxPopPage.OnPlayComplete when the open clip ends.
 */
using UnityEngine;

public class Box3Dshow:MonoBehaviour {

	public bool _isWeapon;
	public Animator _animator;
	private Animator _boxLighting;
	 GameObject _playerModel;
	GameObject _weaponParent;
	GameObject _weaponModel;
	Transform _playerWeaponRoot;
	public GameObject _ShowAwardBtn;
	
	AnimatorStateInfo stateinfo;
	ItemAutoRotate _itemRotate;
	public void Init(string name)
    {
		_playerModel=GameObject.Find("Box3D");
		RefreshBox(null,name);

        _animator = GameObject.Find("Box3D").transform.Find("box").gameObject.GetComponent<Animator>();

        _boxLighting = _animator.transform.FindChild("boxLight").GetComponent<Animator>();
        stateinfo = _animator.GetCurrentAnimatorStateInfo(0);
        _animator.enabled = false;
	}
	public void RefreshBox(string strPath,string BoxName){
		// Nothing loads while Box3D is inactive; an empty or null strPath falls back to
		// PVE/BoxPreview/BoxName.
		if(_playerModel.activeSelf)
		{
			string str=strPath;
			if(str==null||str==string.Empty){
				str=string.Format("PVE/BoxPreview/{0}",BoxName);
			}
			if(str!=null && str!=string.Empty){
				GameObject go=Instantiate(ResManager.GetInstance().Load(str)) as GameObject;

				if(_playerModel.transform.childCount>0)
				{
					// Earlier previews are destroyed, keeping the Box3D root itself, any child
					// named "Camera" and any object named like the new instance.
					Transform[] trans=_playerModel.GetComponentsInChildren<Transform>();
					for(int i=0;i<trans.Length;i++)
					{
                        if (trans[i] != _playerModel.transform && trans[i].name != "Camera" && trans[i].name != go.name )
						{
							Destroy(trans[i].gameObject);
						}
                        else if (go == null)
                        {
                            Destroy(trans[i].gameObject);
                        }
					}
					trans=null;
				}
				// It is renamed to "box" because Init and PlayOpen look up Box3D/box for the
				// Animator.
				go.name="box";
				go.transform.SetParent(_playerModel.transform,false);
				go.transform.localScale=Vector3.one;
				// Later refreshes clear and parent under Box3D again.
			}
		}
	}
	
	public void PlayDown() {
        _animator.enabled = true;
        _animator.Play("show_down");
        // Update(0) applies Play at once, so the state info reports the new clip's length for the
        // Invoke delay.
        _animator.Update(0f);
        Invoke("showOpenBtn", _animator.GetCurrentAnimatorStateInfo(0).length);
	}
	
	public void PlayOpen() {
        _animator = GameObject.Find("Box3D").transform.Find("box").gameObject.GetComponent<Animator>();

        _boxLighting = _animator.transform.FindChild("boxLight").GetComponent<Animator>();
        stateinfo = _animator.GetCurrentAnimatorStateInfo(0);
        _animator.Play("show_open");
        _animator.Update(0f);
        _boxLighting.gameObject.SetActive(true);
        Invoke("showAward", _animator.GetCurrentAnimatorStateInfo(0).length);
	}

    void OnDestroy()
    {
        
    }
	
	void showAward()
    {
        if (StoreGetBoxPopPage.OnPlayComplete != null)
        {
            StoreGetBoxPopPage.OnPlayComplete();
        }
	}
    void showOpenBtn()
    {
        _ShowAwardBtn.SetActive(true);
    }
}
