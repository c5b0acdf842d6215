/*
 * Drives a shared 3D preview stage, a scene object named Player3D, that shows a player model, a
 * pooled weapon model or a prop model. Awake finds or creates that stage and caches its child
 * objects. Callers switch what is shown with RefreshWeapon, PropShow and WeaponShowPart. Pointer
 * drags rotate the visible model, and Update runs a short position shake and a deferred rotation
 * reset. Weapon instances are cached by id in the weaponModleController pool, so RefreshWeapon
 * loads a prefab only the first time an id is shown and reuses it after that.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Ixvovik;
using Object = UnityEngine.Object;
using Vector3= UnityEngine.Vector3;
public class Player3DShow : MonoBehaviour,IDragHandler, IPointerUpHandler,IDropHandler
{
    /// <summary>
    /// Picks weapon mode, where drags turn the weapon, over player mode, where drags turn the
    /// player model.
    /// </summary>
    public bool _isWeapon;
    /// <summary>
    /// When false, OnDrag ignores every drag; ShowWeaponWichCheck overwrites it on each call.
    /// </summary>
    public bool IsRotate = true;
    /// <summary>
    /// One-shot flag: only the first PropShow call that reaches the load step may fall back to the
    /// primary weapon when no path is given.
    /// </summary>
    public bool isTrue = true;
    public Animator _animator;
    private GameObject _playerModel;
    public GameObject _weaponParent;
    private GameObject _weaponModel;
    public GameObject _Player3d;
	public bool IsGameMain;
	public bool IsSkill;
	public AnimationCurve AC;
	private GameObject Skill;
	private GameObject SkillParent;
    public float time = 1;
    public float time2 = 1;
	public Ease _Ease=Ease.InBack;
	private Color c;
	private GameObject huoxing;

	private GameObject _3DShowObj;
	public bool IsRestore;
	private ItemAutoRotate autoRotate;
	public Camera _WeaponCamera;
    // Use this for initialization
	void Awake ()
	{
		// ModelInit runs first so the Player3D stage exists before any of the lookups below.
		ModelInit();
		if(_3DShowObj==null)
		{
			_3DShowObj = GameObject.Find("Player3D");
		}
		Scene_glow = _3DShowObj.transform.Find("scene_glow").gameObject;
		_3DShowObj.SetActive(true);
		// These lookups assume the stage has PropModel, PlayerModel, WeaponModel/RotateRoot and a
		// huoxing child beside RotateRoot; a missing child throws here.
		Skill= UnityEngine.GameObject.Find("Player3D").transform.Find("PropModel").gameObject;
		SkillParent=UnityEngine.GameObject.Find("Player3D").transform.Find("PropModel/RotateRoot").gameObject;
		_playerModel=UnityEngine.GameObject.Find("Player3D").transform.Find("PlayerModel").gameObject;
		_weaponParent =UnityEngine.GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").gameObject;
		 _weaponModel=_weaponParent.transform.childCount>0?_weaponParent.transform.GetChild(0).gameObject:null;
		// Reads _texcolor from the first material of WeaponModel's first child, the same child
		// that StopRote and startRote swap with the second child.
		c=_weaponParent.transform.parent.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].GetColor("_texcolor");
		_animator= UnityEngine.GameObject.Find("Player3D").transform.Find("PlayerModel/PlayerRoot/Falcon_H").gameObject.GetComponent<Animator>();
		huoxing = _weaponParent.transform.parent.transform.Find("huoxing").gameObject;
		autoRotate=_weaponParent.GetComponent<ItemAutoRotate>();
		// Visibility is set in two passes: this one by _isWeapon, then the IsGameMain/IsSkill
		// block below, which overrides the weapon model's state; with neither flag set the weapon
		// model ends up shown even in player mode.
		if(_isWeapon)
		{
			_playerModel.SetActive(false);

			if(_weaponModel!=null)
                 _weaponModel.SetActive(true);
		}
		else
		{
			_playerModel.SetActive(true);
			_playerModel.transform.eulerAngles=new Vector3(0,0,0);

			if(_weaponModel!=null)
				 _weaponModel.SetActive(false);
		}
		_itemRotate=_weaponParent.GetComponent<ItemAutoRotate>();
		if(IsGameMain)
		{
			UnityEngine. GameObject.Find("Player3D").transform.Find("WeaponModel").gameObject.SetActive(false);
			_playerModel.SetActive(false);
			Skill.SetActive(false);
			if(_weaponModel!=null)
				_weaponModel.SetActive(false);
		}
		else if(IsSkill)
		{
			UnityEngine. GameObject.Find("Player3D").transform.Find("WeaponModel").gameObject.SetActive(false);
			_playerModel.SetActive(false);
			Skill.SetActive(true);
			if(_weaponModel!=null)
				_weaponModel.SetActive(false);
		}
		else
		{
			Skill.SetActive(false);
			if(_weaponModel!=null)
				_weaponModel.SetActive(true);
		}
	}
	/// <summary>
	/// fov sets the stage camera's field of view; value places RotateRoot's first child on its
	/// local z axis, so value 2 gives (0, 0, 2).
	/// </summary>
	public void ChangeCameraFov(int fov,float value)
	{
		// Resolves the camera once from the stage's Camera child and keeps it for later calls.
		if (_WeaponCamera==null&& _3DShowObj!=null)
		{
			_WeaponCamera = _3DShowObj.transform.Find("Camera").GetComponent<Camera>();
		}
		if (_WeaponCamera != null)
			_WeaponCamera.fieldOfView = fov;
		if (_weaponParent != null && _weaponParent.transform.GetChild(0) != null)
			_weaponParent.transform.GetChild(0).transform.localPosition = new Vector3 (0, 0, value);
	}
    void OnDisable()
	{
		if(_weaponParent!=null)
		{
			huoxing.SetActive(false);
		}
		// Clears IsKill so no pending rotation reset starts after re-enabling, and stops
		// auto-rotation; OnPointerUp and RefreshWeapon turn it back on when IsRestore is set.
		IsKill=false;
		if(IsNeedYing)
		{
			if(_weaponModel!=null)
			{
				if (_weaponModel.transform.Find("gun_YY")!=null)
				{
				  _weaponModel.transform.Find("gun_YY").gameObject.SetActive(false);
				}
				
			}
		}
		if(autoRotate!=null)
		{
			autoRotate._beRotate=false;
		}
	}
	/// <summary>
	/// Hands every model in the weapon pool back through ReturnObj; does nothing without a weapon
	/// parent or a StorageManager instance.
	/// </summary>
	public void Deletemodel()
	{
		if(_weaponParent!=null)
		{
			if (StorageManager.Instance != null)
			{
				foreach (var weaponInfo in StorageManager.Instance.weaponModleController.CurentweaponPoolModel)
				{
					StorageManager.Instance.weaponModleController.ReturnObj(weaponInfo.Value);
				}
			}
		}
	}
	/// <summary>
	/// Zeroes RotateRoot's rotation, then shows the VIP variant (huoxing and WeaponModel's second
	/// child) or the plain one (its first child), hiding the other; startRote does the same swap
	/// without the reset.
	/// </summary>
	public void StopRote(bool IsVIP=false)
	{
		_weaponParent.transform.localEulerAngles=Vector3.zero;

		if(IsVIP)
		{
			huoxing.SetActive(true);

			_weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
			_weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			_weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(false);
			_weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(true);
			huoxing.SetActive(false);
		}
	}
	public void startRote(bool IsVIP=false)
	{
		if(IsVIP)
		{
			huoxing.SetActive(true);

			_weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
			_weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			_weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(false);
			_weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(true);
			huoxing.SetActive(false);
		}
	}
	public void PropShow(string strPath)
	{
		UnityEngine. GameObject.Find("Player3D").transform.Find("PropModel").gameObject.SetActive(true);
		UnityEngine. GameObject.Find("Player3D").transform.Find("WeaponModel").gameObject.SetActive(false);
		UnityEngine. GameObject.Find("Player3D").transform.Find("NewWeaponModel").gameObject.SetActive(false);
		// Destroy removes objects only at the end of the frame, so this count and GetChild(i) stay
		// valid through the destroy loop below.
		int count=SkillParent.transform.childCount;
		if(_playerModel==null)
		{
			_playerModel=UnityEngine. GameObject.Find("Player3D").transform.Find("PlayerModel").gameObject;
		}
		// The load only runs while the player model is hidden; otherwise only PropModel's children
		// are activated at the end.
		if(!_playerModel.activeSelf)
		{
			UnityEngine.GameObject.Find("Player3D").transform.Find("light").gameObject.SetActive(false);
			UnityEngine.GameObject.Find("Player3D").transform.Find("Camera").gameObject.SetActive(false);
			for (int i = 0; i < SkillParent.transform.childCount; i++) {
				
			}
			for (int i = 0; i < _weaponParent.transform.GetChild(0).childCount; i++) {
				
			}
			string strFile=strPath;
			// With isTrue still set and no path, the file becomes weapon_ plus the primary
			// weapon's prefab_name, for example weapon_M4; isTrue is cleared either way.
			if(isTrue)
			{
				if(strFile == null || strFile == string.Empty)
				{
					WeaponData uw = UserRoleManager.Instance.GetUserRoleWeapon(WeaponPosType.Primary);

					if (uw != null)
					{
						strFile = string.Format("weapon_{0}", uw.weaponInfo.prefab_name);
					}
				}
				isTrue=false;
			}
			if(strFile!=null&&strFile!= string.Empty)
			{
				if(SkillParent==null)
				{
					SkillParent=UnityEngine. GameObject.Find("Player3D").transform.Find("NewWeaponModel/RotateRoot").gameObject;
				}
				for (int i = 0; i < count; i++) {
					// Keeps children named L1, L2 and L3 and destroys every other child, so only
					// the newly loaded prop sits beside them.
					if(SkillParent.transform.GetChild(i).name!="L1"&&SkillParent.transform.GetChild(i).name!="L2"&&SkillParent.transform.GetChild(i).name!="L3")
					{
						UnityEngine.Object.Destroy(SkillParent.transform.GetChild(i).gameObject);
					}
				}
				string path = Constant.UIGunPreViewPartPath;
				path += strFile;
				strFile = path;
				if (ResManager.GetInstance().Load(strFile) != null)
				{
					GameObject _weapon = (GameObject.Instantiate(ResManager.GetInstance().Load(strFile), Vector3.zero, Quaternion.identity) as GameObject);
					MeshFilter children = _weapon.GetComponent<MeshFilter>();
					// Parenting with worldPositionStays false and zeroing the local transform puts
					// the prop at SkillParent's origin.
					_weapon.transform.SetParent(SkillParent.transform, false);
					_weapon.transform.localEulerAngles = new Vector3(0,0,0);
					_weapon.transform.localPosition = new Vector3 (0, 0, 0);
					_weaponModel = _weapon;
				}
			}
		}
		for (int i = 0; i < Skill.transform.childCount; i++) {
			Skill.transform.GetChild(i).gameObject.SetActive(true);
		}
	}
	
	
	private Vector3 pos;
	private bool IsDrak;
	/// <summary>
	/// Starts a 0.2 second shake: the RotateRoot position is saved in pos, Update jitters around it
	/// while IsDrak is set, and CloseUpdata clears the flag and restores the saved position.
	/// </summary>
	public void ModelDoudong()
	{
		IsDrak=true;
		transform.DOKill();
		pos=_weaponParent.transform.localPosition;
		Invoke("CloseUpdata",0.2f);
	}
	public void CloseUpdata()
	{
		IsDrak=false;
		_weaponParent.transform.localPosition=pos;
	}
    Animator _weaponpart;
    int temp;
    WeaponPart wpnow;
	public void WeaponShowPart(WeaponPart _wps)
	{
		// Cleared and looked up again on each call, since the model under RotateRoot can change
		// between calls.
		_weaponpart = null;
		if (_weaponpart == null)
		{
			_weaponpart = UnityEngine.GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetComponentInChildren<Animator>();
		}

		WeponPartSelect wp=UnityEngine. GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetComponentInChildren<WeponPartSelect>();
		// The 1 second crossfade runs only when the part differs from the last one shown: calling
		// with Clip twice plays the Clip state once, but ShowClip runs both times.
		if(wpnow!=_wps && _weaponpart != null)
		{
		switch (_wps)
		{
			case WeaponPart.None:
				break;
			case WeaponPart.Stock:
				_weaponpart.CrossFadeInFixedTime("stock", 1);
				break;
			case WeaponPart.Clip:
				_weaponpart.CrossFadeInFixedTime("Clip", 1);
				break;
			case WeaponPart.Scoper:
				_weaponpart.CrossFadeInFixedTime("scoper", 1);
				break;
			case WeaponPart.Muzzle:
				_weaponpart.CrossFadeInFixedTime ("Muzzle", 1);
				break;
			case WeaponPart.Barrel:
				_weaponpart.CrossFadeInFixedTime("barrel", 1);
				break;
			default:
				break;
		}
		}
		switch (_wps)
		{
			case WeaponPart.None:
				break;
			case WeaponPart.Muzzle:
			if(wp!=null)
				wp.ShowMuzzle();
				break;
			case WeaponPart.Clip:
			if (wp != null)
				wp.ShowClip();
				break;
			case WeaponPart.Stock:
			if (wp != null)
				wp.ShowStock();
				break;
			case WeaponPart.Scoper:
			if (wp != null)
				wp.ShowScoper();
				break;
			case WeaponPart.Barrel:
			if (wp != null)
				wp.ShowBarrel();
				break;
			default:
				break;
		}
		// Remembered so the next call can skip a repeated crossfade.
		wpnow=_wps;
	}
	void ModelInit()
	{
		if(GameObject.Find("Player3D")==null)
		{
			_Player3d=Object.Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath+ "Player3D") as GameObject);
			// Instantiate adds a (Clone) suffix, and every GameObject.Find("Player3D") in this
			// class needs the exact name.
			_Player3d.name="Player3D";
		}
		else
		{
			_Player3d=GameObject.Find("Player3D");	
		}
	}
    /// <summary>
    /// Stops all running DOTween tweens without completing them, then places RotateRoot at
    /// _Postation with zero rotation and turns its first child to _Rotate; _weaponModel must be
    /// set.
    /// </summary>
    public void RefeshWeaponModel(Vector3 _Postation,Vector3 _Rotate)
    {
		DG.Tweening.DOTween.KillAll(false);
		_weaponModel.transform.parent.parent.DOKill();
		_weaponParent.transform.DOKill();
		_weaponParent.transform.GetChild(0).DOKill();
		_weaponParent.transform.DOKill();
		_weaponParent.transform.localPosition =_Postation;
		_weaponParent.transform.GetChild(0).localEulerAngles =_Rotate;
		_weaponParent.transform.localEulerAngles =Vector3.zero;
    }
	/// <summary>
	/// Hides every pooled weapon other than id, then reuses the pooled model for id or loads,
	/// instantiates and pools a new one.
	/// </summary>
	public void RefreshWeapon(int id,int wtype=0)
	{
		if(_playerModel==null)
		{
			_playerModel=UnityEngine. GameObject.Find("Player3D").transform.Find("PlayerModel").gameObject;
		}
		GameObject _3dShow=UnityEngine. GameObject.Find("Player3D");
		_3dShow.transform.Find("PropModel").gameObject.SetActive(false);
		_3dShow.transform.Find("WeaponModel").gameObject.SetActive(true);
		_3dShow.transform.Find("NewWeaponModel").gameObject.SetActive(false);
		_3dShow.transform.Find("Camera").gameObject.SetActive(true);
		_3dShow.transform.Find("light").gameObject.SetActive(true);
		foreach (var weaponInfo in StorageManager.Instance.weaponModleController.CurentweaponPoolModel)
		{
			if(weaponInfo.Key!=id)
			{
				StorageManager.Instance.weaponModleController.CurentweaponPoolModel[weaponInfo.Key].gameObject.SetActive(false);
			}
		}

		if(StorageManager.Instance.weaponModleController.CurentweaponPoolModel.ContainsKey(id))
		{
			Debug.Log("ididid::::"+ id);

			GameObject WeaponModel = StorageManager.Instance.weaponModleController.CurentweaponPoolModel[id];

			foreach (var model in StorageManager.Instance.weaponModleController.CurentweaponPoolModel)
			{
				Debug.Log("ididid::::" + id + "value:::" + model.Value);
			}
			// An inactive pooled model is reattached under RotateRoot's first child at the local
			// origin; an active one keeps its place.
			if(! WeaponModel.activeSelf)
			{
				WeaponModel.SetActive(true);
				WeaponModel.transform.SetParent(_weaponParent.transform.GetChild(0), false);
				WeaponModel.transform.localEulerAngles = new Vector3(0, 0, 0);
				WeaponModel.transform.localPosition = new Vector3(0, 0, 0);
			}
	
			_weaponModel =WeaponModel;

			StorageManager.Instance.weaponModleController.LoadWaponPartModel(id, WeaponModel, wtype);
		}
		else
		{ 
			WeaponInfo _weaponInfo = DAO<WeaponInfo>.GetById(id);
			if(_weaponParent==null)
			{
				_weaponParent=UnityEngine. GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").gameObject;
			}
			int count=_weaponParent.transform.childCount;
			for (int i = 0; i < count; i++) {
				if(_weaponParent.transform.GetChild(i).name!="L1"&&_weaponParent.transform.GetChild(i).name!="L2")
				{
				}
			}
			// Tries UIGunPreViewPath plus weapon_<prefab_name>_UI, such as weapon_M4_UI; if that
			// fails, the lower-case name weapon_m4_ui is loaded through LoadGunsUIByName.
			string strUIPath = string.Format(Constant.UIGunPreViewPath + "weapon_{0}", _weaponInfo.prefab_name + "_UI");

			GameObject _gamepbj = ResManager.GetInstance().Load(strUIPath) as GameObject;

			if (_gamepbj == null)
			{
				string tempPath = "weapon_" + _weaponInfo.prefab_name + "_UI";
				_gamepbj = ResManager.GetInstance().LoadGunsUIByName(tempPath.ToLower()) as GameObject;
			}
			if (_gamepbj != null)
            {
			GameObject _weapon= Instantiate<GameObject>(_gamepbj);
            _weapon.transform.SetParent(_weaponParent.transform.GetChild(0).transform, false);
            
            _weapon.transform.localEulerAngles = new Vector3(0, 0, 0);
            _weapon.transform.localPosition = new Vector3(0, 0, 0);
            _weaponModel = _weapon;
            StorageManager.Instance.weaponModleController.LoadWaponPartModel(id, _weapon, wtype);

            // Added only after the ContainsKey check failed, so the next call for this id takes
            // the reuse branch.
            StorageManager.Instance.weaponModleController.CurentweaponPoolModel.Add(id, _weapon);
			 Debug.Log("++++++++++++id"+id+"---------------"+ _weaponModel);
			}
		}
		_weaponParent.transform.GetChild(0).gameObject.SetActive(true);
		// The model must have a gun_YY child when IsNeedYing is set.
		if(IsNeedYing)
		{
			_weaponModel.transform.Find("gun_YY").gameObject.SetActive(false);
		}
		if(IsRestore)
		{
			autoRotate._beRotate=true;
		}
		if(Scene_glow!=null)
			Scene_glow.SetActive(true);
	}
	/// <summary>Shows weapon id on the stage when it is a known weapon, then calls onShown. rotate lets a drag
	/// turn it, restore resumes auto-rotation, hideShadow hides the model's gun_YY shadow.</summary>
	public void ShowWeaponWichCheck(int id, Action onShown, bool rotate = true, bool restore = false, bool hideShadow = false)
	{
		// Stored before RefreshWeapon because it reads IsNeedYing and IsRestore.
		IsRotate = rotate;
		IsRestore = restore;
		IsNeedYing = hideShadow;
		if (DAO<WeaponInfo>.GetById(id) != null)
		{
			RefreshWeapon(id);
		}
		// onShown runs even when id has no WeaponInfo and nothing was shown.
		if (onShown != null) onShown();
	}
	private ItemAutoRotate _itemRotate;
	private float y=0;
	private float z=0;
	private bool IsNeedYing;
	public bool IsKill;
	private Transform tf;
	private GameObject Scene_glow;
	void OnDestroy()
	{
	}
	private Vector3 ExitPos;
    /// <summary>
    /// In player mode the player model turns by -delta.x degrees about the up axis; in weapon mode
    /// the weapon model's grandparent turns, which is RotateRoot for a model placed by
    /// RefreshWeapon.
    /// </summary>
    public void OnDrag(PointerEventData data)
	{
		if(!IsRotate)
		{
			return;
		}
		//拖拽的向量
		Vector2 delta = data.delta;
		if(_playerModel!=null&&!_isWeapon)
		{
			_playerModel.transform.Rotate(Vector3.up*-delta.x);
		}
		if(_weaponModel!=null&&_isWeapon)
		{
			ExitPos = _weaponModel.transform.parent.parent.transform.localEulerAngles;
			
			Vector3 v=_weaponModel.transform.parent.parent.eulerAngles;

			float zDelta = (Vector3.forward * delta.y).z;
			Vector3 v1=_weaponModel.transform.parent.parent.eulerAngles;
			// Only yaw changes, at a quarter of the drag: delta.x of 8 lowers y by 2 degrees,
			// while x and z are forced to 0.
			v1.y = v1.y + (Vector3.up * -delta.x).y * 0.25f;
			v1.x = 0;
			if(v1.y>90&&v1.y<270)
			{
				zDelta=-zDelta;
			}
			v1.z = 0;
           
			float zAngle = 0;
			// A drag cancels any pending reset from KillDo and stops auto-rotation.
			IsKill=false;

			_weaponModel.transform.parent.parent.eulerAngles = v1;
			if(autoRotate!=null)
			{
				autoRotate._beRotate=false;
			}
		}
		if(_weaponModel!=null&&IsSkill)
		{
			
			SkillParent.transform.GetChild(0).Rotate(Vector3.up*-delta.x);
		}
		else if (_weaponParent!=null&&_weaponParent.transform.childCount!=0)
		{
		}
	}
	/// <summary>
	/// Stops and completes tweens on the weapon model's grandparent, then asks Update to tween
	/// RotateRoot back to zero rotation.
	/// </summary>
	public void KillDo()
	{
		IsKill=true;
		_weaponModel.transform.parent.parent.DOKill();
		DOTween.Kill(_weaponModel.transform.parent.parent, true);
	}
	void Update()
	{
		if(IsDrak)
		{
			// The offset is taken from the saved pos each frame, so the jitter stays within 0.025
			// units of it instead of drifting.
			_weaponParent.transform.localPosition = pos + UnityEngine.Random.insideUnitSphere * 0.025f;
		}
		if(IsKill)
		{
			// While tf is not cached, this frame only finds RotateRoot, and the 0.25 second reset
			// tween starts on the next frame.
			if(tf==null)
			{
				tf=GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot");
			}
			else
			{
				tf.DOLocalRotate(Vector3.zero,0.25f);
				IsKill=false;
			}
		
		}
	}
    /// <summary>
    /// Maps degrees from 0..360 to -180..180: 270 becomes -90, while 180 and 90 are returned
    /// unchanged.
    /// </summary>
    public float calc(float value)
    {
        if (value > 180f)
        {
            value = value - 360f;
        }

        return value;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
		if(_itemRotate!=null &&_weaponModel != null&&_isWeapon)
        {
        }
        else if (_itemRotate != null && _isWeapon&&_weaponParent.transform.childCount!=0)
        {
        }
		// Once a weapon drag ends with IsRestore set, auto-rotation is turned back on.
		if(_weaponModel != null&&_isWeapon&&IsRestore)
		{
			ExitPos.x = 0;
			ExitPos.z = 0;
			if(autoRotate!=null)
			{
				autoRotate._beRotate=true;
			}
		}
    }




    public void OnDrop(PointerEventData eventData)
    {
   }
}
