/*
 * Shows a paid offer that pays out an accumulated ATM value, and runs its purchase and reward
 * sequence. RefashUI picks a promotion record by ATM type and shows its price. It also shows the
 * current ATM value and, when ATMManager reports IsEffect, starts a looping pulse on _zhu. Buy
 * starts a billing purchase; on success it stores the ATM value in Value and sends a server
 * request whose response runs BuyCallBack. BuyCallBack plays the parent animator, then PageEffect
 * waits out every particle effect before PageClose shows the reward with Value. The parent being
 * "winPage(Clone)" decides whether the page only hides itself or closes through the page system.
 */
using UnityEngine;
using System.Collections;
using Ixvovik;
using System.Collections.Generic;
using SDK;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork.Commercialization;
public class AtmPage : PopPageBase
{
	public Text _Money;
	public Text _Value;
	public Image _zhu;
	public Color _color;
	public float _Sicze;
	public float _Time;


	public Label _lable;
	public Transform[] _Effect;
	public GameObject[] _gameEffect;
	public GameObject Closeobj;
	public GameObject AwardPage;
	promotion _tion;

	public GameObject MoneyMaxObj;
	public Sprite NorZhu;
	public Sprite Advancedzhu;
	public GameObject  da;

	public float WaitTime=-0.2f;
	public float PopPageWaiteTime=-0.2f;
	
	public Image NewZhu;

	/// <summary>
	/// Holds the ATM value read just before the server request. BuyCallBack then refreshes the UI
	/// and resets the stored value, so PageClose uses this copy to show the reward.
	/// </summary>
	private int Value;
	void Start () 
	{

	}
	
	public override void Init (params object[] options)
	{  
		RefashUI();

		if(ATMManager.Instance._AtmType==ATMManager.AtmType.Advanced)
		{
			_zhu.sprite=Advancedzhu;
			if(NewZhu!=null)
			{
				NewZhu.sprite=Advancedzhu;
			}
		}
		else
		{
			_zhu.sprite=NorZhu;
		}


	}

	void RefashUI()
	{
		if(ATMManager.Instance._AtmType==ATMManager.AtmType.Ordinary)
		{
			// The promotion record is a fixed id chosen by ATM type: Ordinary uses one id, and
			// every other type uses the other.
			_tion=DAO<promotion>.GetById(7);
		}
		else
		{
			_tion=DAO<promotion>.GetById(10);
		}
		
		string conyType=string.Empty;



		
		// Only ch_s shows the CNY price with "¥"; each other listed language shows the USD price
		// with "$". A language not listed leaves _Money text as it was.
		switch (Localization.Instance._curl) 
		{
		case CurlanguageS.ch_s:
			conyType="¥";
			_Money.text=conyType+_tion.CNY;
			break;
		case CurlanguageS.en:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		case CurlanguageS.ch_t:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		case CurlanguageS.fr:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		case CurlanguageS.de:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		case CurlanguageS.jp:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		case CurlanguageS.es:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		case CurlanguageS.pt:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		case CurlanguageS.be:
			conyType="$";
			_Money.text=conyType+_tion.USD;
			break;
		default:
			break;
		}
		_Value.text=ATMManager.Instance.GetAtmValue().ToString();
		// When the effect state is on, the max marker is shown, the pulse loop starts and the
		// label uses "bank5"; otherwise the marker is hidden and the label uses "bank4".
		if(ATMManager.Instance.IsEffect())
		{
			MoneyMaxObj.SetActive(true);
			Effect();
			_lable.WordKey="bank5";
		}
		else
		{
			
			MoneyMaxObj.SetActive(false);
			_lable.WordKey="bank4";
		}

		// Turns every _gameEffect back on, including after BuyCallBack has just turned them off
		// and called this method.
		for (int i = 0; i < _gameEffect.Length; i++) 
		{
		
			_gameEffect[i].SetActive(true);
		}
	}
	/// <summary>
	/// Tweens the scale to _Sicze and back, and in parallel the color to _color and back to white.
	/// The color chain's last completion calls Effect again, so the pulse repeats with a period of
	/// 2 * _Time, e.g. _Time 0.5 gives 1 s per cycle.
	/// </summary>
	void Effect()
	{
		_zhu.transform.DOScale(_Sicze,_Time).OnComplete(()=>{
			_zhu.transform.DOScale(Vector3.one,_Time);
		});



		_zhu.DOColor(_color,_Time).OnComplete(()=>
		                                      {
			_zhu.DOColor(Color.white,_Time).OnComplete(()=>
			                                           {
				Effect();
			});
		});
	}

	void Update () 
	{
	}

	public override void Close ()
	{
		// Under the win page the object is only deactivated, so it stays in that hierarchy for
		// PageClose and later reuse; elsewhere the base close runs.
		if(this.transform.parent.name=="winPage(Clone)")
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			base.Close ();
		}
	}

	public void BuyAtm()
	{
		Buy();
	}

	public void Buy()
	{
		// Ordinary uses one fixed Recharge id and any other type uses another; the two branches
		// are otherwise identical.
		if(ATMManager.Instance._AtmType==ATMManager.AtmType.Ordinary)
		{
			Recharge xx = DAO < Recharge >.GetById(501);
			// The product id comes from the record's google_play field. The delegate runs on a
			// successful purchase, and the server request sends type "2" and the player's server
			// id. Only the response callback is passed, with both later callbacks null, so a
			// failed request leads to no BuyCallBack.
			SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(xx.google_play.ToString(), delegate() {
				Value=ATMManager.Instance.GetAtmValue();
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("type", "2");
				parameters.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
				GetATMMoney.Instance.GetATMBuy(parameters,
				                               (data) => {
					
					BuyCallBack();
					
				},
				                               null,null);
			});
		}else
		{
			Recharge xx = DAO < Recharge >.GetById(502);
			SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(xx.google_play.ToString(), delegate() {
				Value=ATMManager.Instance.GetAtmValue();
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("type", "2");
				parameters.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
				GetATMMoney.Instance.GetATMBuy(parameters,
				                               (data) => {
					
					BuyCallBack();
					
				},
				                               null,null);
			});
		}
	}

	public void BuyCallBack() 
	{
		MoneyMaxObj.SetActive(false);
		Closeobj.SetActive(false);
		// The animator on _zhu's parent drives the payout animation; its presence decides whether
		// the reward sequence runs or the page closes at once.
		Animator floatParent = _zhu.transform.parent.GetComponent<Animator>();
		for (int i = 0; i < _gameEffect.Length; i++) 
		{
			
			_gameEffect[i].SetActive(false);
		}

		RefashUI();
		if(floatParent!=null)
		{

			floatParent.enabled = true;
			// Play(0) followed by Update(0f) makes the animator enter its state right away, so
			// GetCurrentAnimatorClipInfo returns the new clip in this same frame.
			floatParent.Play(0);
			floatParent.Update(0f);
			AnimatorClipInfo[] clipInfos = floatParent.GetCurrentAnimatorClipInfo(0);
			// The delay is the first clip's length plus WaitTime, e.g. a 1.5 s clip with -0.2
			// gives 1.3 s; with no clip it is WaitTime alone.
			float pageEffecttime = clipInfos.Length > 0 ? clipInfos[0].clip.length : 0f;
			Invoke("PageEffect",pageEffecttime+WaitTime);
		}
		else
		{
			// Without an animator, PageEffect and PageClose are not scheduled, so no reward page
			// is shown.
			Close();
		}
		EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
		EventDispatcher.SendEvent("AtmReFashZhu");
		// Clears the stored "GetAtmValue" preference to 0 after the payout.
		PlayerPrefs.SetInt("GetAtmValue", 0);
		if(ATMManager.Instance._AtmType==ATMManager.AtmType.Advanced)
		{

			if(NewZhu!=null)
			{
				NewZhu.sprite=Advancedzhu;
			}
		}
	}

	/// <summary>
	/// 获得完所有的effect 计算所有的时间 抛出一个值  然后开始计时 等待屏幕上所有的特效播放完毕 调用一个初始化的方法  。  。 
	/// </summary>
	public void PageEffect()
	{
		StartCoroutine(enumerator());
	}
	
	/// <summary>
	/// Waits for the effects one after another, so the total is the sum of (length +
	/// PopPageWaiteTime). For example, effects of 2 s and 1 s with -0.2 give 1.8 + 0.8 = 2.6 s
	/// before PageClose.
	/// </summary>
	IEnumerator enumerator()
	{
		for (int i = 0; i < _Effect.Length; i++) 
		{
			float time= ParticleSystemLength(_Effect[i]);
			yield return new WaitForSeconds(time+PopPageWaiteTime);
		}
		
		PageClose();
	}

	
	public void PageClose()
	{
		// In the win page, the reward panel is shown in place and this page resets its close
		// button, animator, scale and image so it can be opened again. Elsewhere the reward pops
		// as a separate page with Value.
		if(this.transform.parent.name=="winPage(Clone)")
		{
			AwardPage.gameObject.SetActive(true);
			AwardPage.GetComponent<AchievementsPopPage>().Init(Value);
			
			this.gameObject.SetActive(false);
			Closeobj.SetActive(true);
			_zhu.transform.parent.GetComponent<Animator>().enabled = false;
			_zhu.transform.localScale=Vector3.one;
			_zhu.gameObject.SetActive(true);
		}
		else
		{
			PageManager.Instance.PopPage("NewAchievementsPopPage",Value);
			Close();
		}
		
	}



	/// <summary>
	/// 返回包括子集的最大发射时间
	/// </summary>
	/// <param name="transform"></param>
	/// <returns></returns>
	private static float ParticleSystemLength(Transform transform)
	{
		// Plays every particle system under the transform, including the root, and returns the
		// longest one among those with emission enabled. If any emitting system loops, it returns
		// -1 at once. An empty set returns 0.
		ParticleSystem[] _particleSystems = transform.GetComponentsInChildren<ParticleSystem>();
		float rLength = 0f;
		foreach (ParticleSystem _ps in _particleSystems)
		{
			_ps.Play();
			if (_ps.emission.enabled)
			{
				if (_ps.loop)
				{
					return -1;
				}
				
				float cLength = 0f;
				if (_ps.emissionRate <= 0)
				{
					// With no emission rate, only delay plus start lifetime counts; with a rate,
					// the longer of duration and lifetime is used, e.g. delay 0.5, duration 2,
					// lifetime 3 gives 3.5.
					cLength = _ps.startDelay + _ps.startLifetime;
				}
				else
				{
					//粒子的生命周期 粒子运动时长 取最大值
					cLength = _ps.startDelay + Mathf.Max(_ps.duration, _ps.startLifetime);
				}
				
				if (cLength > rLength)
				{
					rLength = cLength;	
				}
			}
		}
		return rLength;
	}



}
