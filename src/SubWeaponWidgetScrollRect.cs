/*
 * Builds the scrollable list of secondary weapons. Init destroys earlier cells, reads the stored
 * weapon dictionary, then instantiates one SubWeaponInBag per entry and marks the player's
 * equipped secondary as selected. _swib tracks the selected cell. The selection-event handler,
 * registered only while enabled, clears the old cell's marker and stores the new cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Ixvovik;
using DG.Tweening;

public class SubWeaponWidgetScrollRect : WidgetBase {

	[SerializeField]
	private SubWeaponInBag _swib;
	public RectTransform ContentTrans;
	public GridLayoutGroup ContentGrid;
	private WeaponSkillData _weaponskilldata;
	private int cellNum;
	private List<int> _stageLevelList;
	private int _subweaponId;
	private int _id;
	public GameObject Content;
	private List<GameObject> _sub_weaponClone=new List<GameObject>();
	Dictionary<int, WeaponSkillData> subweapon = new Dictionary<int, WeaponSkillData>();
	List<int> subweaponkey = new List<int>();
	private void OnEnable(){
		AttachEvent ();
	}

	private void OnDisable(){
		DetachEvent ();
	}
	void OnDestroy(){
		DetachEvent ();
	}
	private void AttachEvent(){
		EventDispatcher.RegEvent (UIEventKeyDef.UI_CWE_SubWeaponSelected, SubCancl);
	}
	
	private void DetachEvent(){
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_CWE_SubWeaponSelected, SubCancl);
	}
	
	public override void Init (params object[] options){
		DestroyWeapon ();
		RefreshData ();
		RefreshUI ();
	}
	
	private void RefreshData(){
	// Holds a reference to the storage dictionary, not a copy, so cellNum is its count at this
	// moment.
	subweapon = StorageManager.Instance.weaponSkillDict;
	cellNum = subweapon.Count;
	foreach(int i in subweapon.Keys){
		subweaponkey.Add(i);
		}
	}
	
	
	

	private void RefreshUI(){		
		foreach (int i in subweapon.Keys) {           
			GameObject clone = Instantiate (ResManager.GetInstance ().Load ("prefabs/UI/NewWidget/SubWeapon")) as GameObject;
			RectTransform CloneRectTransform = clone.GetComponent<RectTransform> ();
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position under the grid.
			CloneRectTransform.SetParent (ContentTrans,false);          
			clone.SetActive (true);		
			SkillSrvData skillData = new SkillSrvData ();		
			StorageManager.Instance.weaponSkillDict.TryGetValue (i, out _weaponskilldata);									
			SubWeaponInBag sWIB = CloneRectTransform.GetComponent<SubWeaponInBag> ();
			clone.name =clone.name + "_"+_weaponskilldata.weaponInfo.id;
			if(i == UserRoleManager.Instance.userRoleInfo.srvData.secondary){
				// This cell starts selected and is stored in _swib, so the next selection event
				// can clear its marker.
				clone.name +="_selected";
				sWIB.Init (_weaponskilldata, true);	
				_swib = sWIB;		
			}else{
			sWIB.Init (_weaponskilldata, false);
			}
			_sub_weaponClone.Add(clone);
			float tmpW = 0;
			if(cellNum >4){
				// Width is set only above four cells. With cell width 100, spacing 10 and 7
				// weapons, integer halving gives (100+10)*(7/2+1) = 110*4 = 440. Four or fewer
				// cells give 0.
				tmpW = (ContentGrid.cellSize.x+ContentGrid.spacing.x)*(cellNum/2+1);
			}			
			float widthx = tmpW;
			ContentTrans.sizeDelta = new Vector2(tmpW,0);
			ContentTrans.anchoredPosition = new Vector2(widthx,ContentTrans.anchoredPosition.y);	
			}
	}
	
	public void DestroyWeapon ()
	{		
		if(_sub_weaponClone.Count!=0){
		for (int i = 0; i < _sub_weaponClone.Count; i++) {
			// Destroy is deferred to the end of the frame, so the old cells briefly coexist with
			// the rebuilt ones.
			Destroy(_sub_weaponClone[i].gameObject);
			}
		_sub_weaponClone.Clear();
		}
	}
	object[] SubCancl (bool hasCallback, object[] options)
	{
		SubWeaponInBag sWIB = (SubWeaponInBag)options [0];
		if (_swib != null)
			_swib.subCancleSelected ();		
		_swib = sWIB;
		return null;
	}
	
}
