/*
 * Adds a click sound and press/release feedback to a UI button. Start rebuilds any EventTrigger on
 * the object with pointer down and up entries. It also registers a single onClick listener that
 * plays clickAudio or the default button sound and then clears the selection. Presses also arrive
 * through the IPointerDownHandler and IPointerUpHandler methods, so the press feedback in
 * ButtonShow and the release restore can both run for one touch. What the feedback does depends on
 * _btntype: BigUIButton shows the ui_iconEffect01 child and plays BtnZoomIn, and SmallUIButton
 * scales the button to 1.2.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Button 扩展,增加按钮点击后的 音效 和动画处理
/// </summary>
public class ButtonExtend : MonoBehaviour,IPointerDownHandler,IPointerUpHandler{
	//按钮种类
	public enum ButtonType{
		None=0,
		MainUIButton,
		BattleUIButton,
		BigUIButton,
		SmallUIButton
	}
	
	public AudioClip clickAudio;
	private Button _targetBtn;
	public float volume=1.0f;
	private bool _isInited=false;
	private EventTrigger _targetBtnTrigger;
	public ButtonType _btntype=ButtonType.None;
	private Transform  ButtonAnimaiton;//按钮动画
	
	void Start(){
		_targetBtnTrigger=this.gameObject.GetComponent<EventTrigger>();
		
		if(_targetBtnTrigger!=null)
		{
			// Assigning a new list discards any triggers set up on the component in the Inspector.
			_targetBtnTrigger.triggers=new System.Collections.Generic.List<EventTrigger.Entry>();  
			EventTrigger.Entry endDrag=new EventTrigger.Entry();  
			endDrag.eventID=EventTriggerType.PointerDown;  
			endDrag.callback=new EventTrigger.TriggerEvent();  
			endDrag.callback.AddListener(PressBtn);  
			
			EventTrigger.Entry ResizingButton=new EventTrigger.Entry();  
			ResizingButton.eventID=EventTriggerType.PointerUp;  
			ResizingButton.callback=new EventTrigger.TriggerEvent();  
			ResizingButton.callback.AddListener(RrcoveryScale);
		
			_targetBtnTrigger.triggers.Add(endDrag);  
			_targetBtnTrigger.triggers.Add(ResizingButton); 
		}
		
		
		_targetBtn=this.gameObject.GetComponent<Button>();
		// _isInited keeps the sound listener from being added a second time.
		if(_targetBtn!=null && !_isInited)
		{
			_targetBtn.onClick.AddListener(()=>{
				if(clickAudio==null){
					UIAudioManager.Instance.PlayEffect(UIAudioDefs.Btn_Normal,volume,false);
				}else{
					UIAudioManager.Instance.PlayEffect(clickAudio,volume,false);
				}
				// Clearing the EventSystem selection after every click stops the button from
				// remaining the selected object.
				EventSystem.current.SetSelectedGameObject(null);
			});
			_isInited=true;
		}
		
		// This child may be absent, so every place that toggles it checks it for null first.
		ButtonAnimaiton=transform.FindChild("ui_iconEffect01");
	}
	private void PressBtn(BaseEventData arg)
	{
		ButtonShow(_btntype);
	}
	void ButtonShow(ButtonType btntype)
	{
		switch(btntype)
		{
		case  ButtonType.None:
			
			break;
		case  ButtonType.MainUIButton:
			
			break;
			
		case  ButtonType.BattleUIButton:
			
			break;
			
		case  ButtonType.BigUIButton:
			if(ButtonAnimaiton!=null)
				ButtonAnimaiton.gameObject.SetActive(true);
			BtnZoomInAnimation();
			break;
			
		case  ButtonType.SmallUIButton:
			// SmallUIButton changes only the transform scale on press; no Animator state is played
			// for it here.
			_targetBtn.gameObject.transform.localScale=new Vector3(1.2f,1.2f,1.2f);
			break;
		}
	}
	private void RrcoveryScale(BaseEventData arg)
	{
		if(ButtonAnimaiton!=null)
			ButtonAnimaiton.gameObject.SetActive(false);
		
		if(_btntype==ButtonType.None)
			return;
	
		Animator ac=_targetBtn.gameObject.GetComponent<Animator>();
		
		// Default is the state played for types that have an Animator but no case below, such as
		// MainUIButton and BattleUIButton; None has already returned.
		int stateHandle =stateHandle = Animator.StringToHash("Base Layer.Default");
		if(ac!=null)
		{
			switch(_btntype)
			{
			case ButtonType.BigUIButton:
				stateHandle = Animator.StringToHash("Base Layer.ZoomIntoOut");
				break;
			case ButtonType.SmallUIButton:
				stateHandle = Animator.StringToHash("Base Layer.ZoomOuttoIn");
				break;
			}
			// Play takes the full-path hash, so the controller's states must sit under Base Layer
			// with exactly these names.
			ac.Play(stateHandle);
		}
	}
	
	void BtnChangeNOAnimation()
	{
		float f=_targetBtn.gameObject.transform.localScale.x;
		while(f>=0.9f)
		{
			f-=Time.deltaTime*0.01f;
			_targetBtn.gameObject.transform.localScale=new Vector3(f,f,f);
		}
	}
	void BtnNOAnimationRrcovery(BaseEventData arg)
	{
		float f=_targetBtn.gameObject.transform.localScale.x;
		while(f<=1)
		{
			f+=Time.deltaTime*0.01f;
			_targetBtn.gameObject.transform.localScale=new Vector3(f,f,f);
		}
	}
	void BtnZoomInAnimation()
	{
		if(_targetBtn!=null)
		{
			Animator ac=_targetBtn.gameObject.GetComponent<Animator>();
			if(ac!=null)
			{
				int stateHandle = Animator.StringToHash("Base Layer.BtnZoomIn");
				ac.Play(stateHandle);
			}
		}
	}
	void BtnZoomOutAnimation()
	{
		Animator ac=_targetBtn.gameObject.GetComponent<Animator>();
		if(ac!=null)
		{
			int stateHandle = Animator.StringToHash("Base Layer.BtnZoomOut");
			ac.Play(stateHandle);
		}
	}
	public void OnPointerDown(PointerEventData Pevent)
	{
		ButtonShow(_btntype);
	}
	public void OnPointerUp(PointerEventData Pevent)
	{
		// This interface route restores only BigUIButton, while the EventTrigger route through
		// RrcoveryScale restores every type except None.
		if(_btntype==ButtonType.BigUIButton)
		RrcoveryButton();
	}
	private void RrcoveryButton()
	{
		if(ButtonAnimaiton!=null)
			ButtonAnimaiton.gameObject.SetActive(false);
		
		if(_btntype==ButtonType.None)
			return;
	
		Animator ac=_targetBtn.gameObject.GetComponent<Animator>();
		
		int stateHandle =stateHandle = Animator.StringToHash("Base Layer.Default");
		if(ac!=null)
		{
			switch(_btntype)
			{
			case ButtonType.BigUIButton:
				stateHandle = Animator.StringToHash("Base Layer.ZoomIntoOut");
				break;
			case ButtonType.SmallUIButton:
				stateHandle = Animator.StringToHash("Base Layer.ZoomOuttoIn");
				break;
			}
			ac.Play(stateHandle);
		}
	}
}
