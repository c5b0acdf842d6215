/*
 * A skill projectile that flies in a straight line to where its target stood at Init and explodes
 * there. Init unpacks the caster, target, spawn point, radius and damage from the options array in
 * that order, and Fire starts the flight. Update moves it at moveSpeed units per second. On
 * arrival it plays boomClip, applies area damage, hides the body, returns itself to the pool after
 * 2 s, and may spawn the explosion effect.
 */
using Ixvovik;
using System.Collections.Generic;
using UnityEngine;

public class LineMoveToAtkController : SkillItemBase
{
	public GameObject exploseEffect;

	public GameObject bodyEffect;

	public AudioClip boomClip;

	public float moveSpeed = 1;
	
	protected AudioSource _audioSource;

	private Vector3 _posBorn;

	private Vector3 _posTarget;



	private float _damageRadius = 1;

	private float _damage;

	private void Awake()
	{
		_audioSource = GetComponent<AudioSource>();
	}

	public override void Init(params object[] options)
	{
		base.Init(options);
		_skillCaster = (Pawn)options[0];
		_skillTarget = (Pawn)options[1];
		_posBorn = (Vector3)options[2];
		_damageRadius = (float)options[3];
		_damage = (float)options[4];
		// The target position is captured once, so a target that moves after Init is not followed.
		_posTarget = _skillTarget.transform.position;

		_isFired = false;

		bodyEffect.SetActive(true);
	}

	public override void Fire()
	{
		_isFired = true;
	}

	/// <summary>
	/// Hits each Pawn within _damageRadius of the arrival point only once, even when several of its
	/// colliders overlap. The caster's teammates are skipped, but the caster itself is not
	/// excluded.
	/// </summary>
	protected override void TakeDamage()
	{
		List<Pawn> targets = new List<Pawn>();
		Collider[] colliders = Physics.OverlapSphere(_posTarget, _damageRadius);
		for (int i = 0; i < colliders.Length; i++)
		{
			Pawn p;
			HitTriggerAgent triggerAgent = colliders[i].gameObject.GetComponent<HitTriggerAgent>();
			if (triggerAgent != null)
			{
				p = triggerAgent.GetOwnerPawn();
			}
			else
			{
				p = colliders[i].gameObject.GetComponent<Pawn>();
			}

			if (null != p)
			{
				if (!targets.Contains(p))
				{
					targets.Add(p);

					if (_skillCaster is ActionController && p is ActionController)
					{
						if (ActorManager.Instance.IsTeamMate(_skillCaster as ActionController, p as ActionController))
						{
							continue;
						}
					}

					p.OnHit(_skillCaster, _damage, p.gameObject.transform.position, p.transform.position - transform.position, BodyType.Chest, colliders[i].gameObject, false);

				}
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (_isFired)
		{
			transform.position = Vector3.MoveTowards(transform.position, _posTarget, moveSpeed * Time.deltaTime);
            // This tests squared distance, so 0.1 means within about 0.32 units.
            if (Vector3.SqrMagnitude(transform.position - _posTarget) < 0.1f)
			{
				_isFired = false;
				if (null != _audioSource)
				{
					_audioSource.Stop();
					_audioSource.clip = this.boomClip;
					_audioSource.loop = false;
					_audioSource.Play();
				}
				TakeDamage();
				bodyEffect.SetActive(false);
				PoolUtils.Despawn(gameObject, 2.0f, EPoolType.Effect);

				if (IsPlaySkillItemEffect())
				{
					PlaySkillItemEffect();
				}
			}
		}
	}

	protected override void PlaySkillItemEffect()
	{
		if (exploseEffect != null)
		{
			GameObject go = PoolUtils.Spawn(exploseEffect, EPoolType.Effect);
			go.transform.position = _posTarget;
			PoolUtils.Despawn(go, 2, EPoolType.Effect);
		}
	}
}
