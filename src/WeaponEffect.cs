/*
 * Stores one weapon's hit, shot, reload, handling and scope sounds and its particle prefabs, and
 * plays them. Init must run first: it keeps the weapon and its main AudioSource, adds a second
 * AudioSource for draw and holster sounds, and sets the shell-sound delay. It also places the
 * pooled shell-ejection object and the muzzle flash under the weapon. On a raycast hit,
 * PlayEffectWhenHit turns the collider tag into a HitMaterial through map, and Get picks the clip
 * and prefab it spawns from the pool. The sound methods play only when an AudioSource exists and
 * UIAudioManager reports audio enabled.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WeaponEffect
{

#region 音效

    [Tooltip("爆裂弹击中音效")]
    public AudioClip ArmorBurstingSound;

    [Tooltip("击中木材音效")]
    public AudioClip hitWoodSound;

    [Tooltip("击中金属音效")]
    public AudioClip hitMetalSound;

    [Tooltip("击中混凝土音效")]
    public AudioClip hitConcreteSound;

    [Tooltip("击中boss装甲音效")]
    public AudioClip hitBossMatelSound;

    [Tooltip("击中boss肢体音效")]
    public AudioClip hitBossPawnSound;

    [Tooltip("击中装甲音效")]
    public AudioClip BulletProofSound;

    [Tooltip("击中音效")]
    public AudioClip hitDirtSound;

    [Tooltip("击中僵尸音效")]
    public AudioClip hitZombie;

    [Tooltip("放下武器音效")]
    public AudioClip Pull_out;

    [Tooltip("抬起武器音效")]
    public AudioClip Take_up;

    /// <summary>
    /// Each hit sound that plays first replaces this with a random value from 0.3 to 0.6, so the
    /// Inspector value is never passed to PlayOneShot.
    /// </summary>
    [Tooltip("击中音效音量")]
    public float hitSoundVolume = 1f;

    [Tooltip("开枪音效")]
    public AudioClip shootSound;

    /// <summary>
    /// Also sets the volume of the pull-out and take-up sounds on the second AudioSource.
    /// </summary>
    [Tooltip("开枪音量")]
    public float shootVolume = 0.4f;

    [Tooltip("开镜音效")]
    public AudioClip openScopeSound;

    [Tooltip("关镜音效")]
    public AudioClip closeScopeSound;

    [Tooltip("拉枪栓音效")]
    public AudioClip PushSound;

    [Tooltip("蛋壳掉落音效")]
    public AudioClip bulletShellSound;

    [Tooltip("蛋壳掉落音量")]
    public float bulletShellSoundVolume = 1;
    /// <summary>
    /// Init overwrites this with 1 / clamp(fireRate, 1, 2), so it lands between 0.5 and 1 second; a
    /// fireRate of 4 clamps to 2 and gives 0.5.
    /// </summary>
    public float bulletShellSoundDelay = 0.1f;

    [Tooltip("换弹音效")]
    public AudioClip reloadSound;

    [Tooltip("换弹音量")]
    public float reloadVolume = 0.4f;

    #endregion

    #region 特效

    [Tooltip("击中木头粒子效果")]
    public GameObject woodParticle;

    [Tooltip("击中金属粒子效果")]
    public GameObject metalParticle;

    [Tooltip("击中混凝土粒子效果")]
    public GameObject concreteParticle;

    [Tooltip("击中灰尘粒子")]
    public GameObject dirtParticle;

    [Tooltip("击中士兵粒子")]
    public GameObject hitPawnParticle;

    [Tooltip("击中士兵粒子")]
    public GameObject zombieParticle;

    [Tooltip("击中金属粒子 Boss")]
    public GameObject bossMetalParticle;

    [Tooltip("击中士兵粒子 Boss")]
    public GameObject bossPawnParticle;

    [Tooltip("击中装甲粒子")]
    public GameObject BulletProofParticle;

    [Tooltip("蛋壳飞出粒子")]
    public GameObject bulletParticleGameObject; 

    [Tooltip("击中弹孔")]
    public GameObject hole; 

    [Tooltip("子弹轨迹")]
    public GameObject[] bulletFlys;

    [Tooltip("子弹动画")]
    public GameObject _BulletEffctAniamtion;

    [Tooltip("枪口火焰")]
    public GameObject muzzleFlashEffect;

    [Tooltip("拖拽技能特效")]
    public GameObject GrabEffect;

    [Tooltip("爆裂弹特效")]
    public GameObject ArmorBurstingEffect;

    /// <summary>
    /// Pooled instance of bulletParticleGameObject spawned in Init; OnFireEffect only toggles
    /// whether it is active.
    /// </summary>
    GameObject bulletParticle;

    /// <summary>
    /// Stays null when no muzzle flash prefab is set or the prefab lacks the component, and
    /// PlayMuzzleFlash then does nothing.
    /// </summary>
    MuzzleFlashAnimate muzzleFlash;
    #endregion

    #region 烟雾弹
    //爆炸点位爆炸

    public GameObject BengDK;
    #endregion

    #region 函数

    /// <summary>
    /// Get has no case for sand, water or soldier, and map has no key for them, so those values
    /// yield neither a clip nor a prefab.
    /// </summary>
    public enum HitMaterial
    {
        wood,
        metal,
        concrete,
        dirt,
        sand,
        water,
        pawn,
        zombie,
        soldier,
        boss_metal,
        boss_pawn,
        bulletproof
    }

    /// <summary>
    /// PlayEffectWhenHit rewrites many tags to literals such as "mat_metal" before the lookup, so
    /// those literals must equal the Tags constants or the hit falls back to the concrete particle
    /// with no sound.
    /// </summary>
    Dictionary<string, HitMaterial> map = new Dictionary<string, HitMaterial>()
    {
        { Tags.mat_wood, HitMaterial.wood },
        { Tags.mat_metal, HitMaterial.metal },
        {Tags.boss_mat_metal,HitMaterial.boss_metal },
        {Tags.boss_mat_pawn,HitMaterial.boss_pawn},
        { Tags.mat_concrete, HitMaterial.concrete },
        { Tags.mat_dirt, HitMaterial.dirt },
        { Tags.mat_pawn, HitMaterial.pawn },
        { Tags.mat_zombie, HitMaterial.zombie },
        {Tags.mat_bulletproof,HitMaterial.bulletproof }
    };


    /// <summary>
    /// An armor-bursting bullet overrides the material entirely. It reads weapon, so Init must have
    /// run first. A pawn hit sets a prefab but no clip, so it is silent, and bulletproof reuses
    /// metalParticle.
    /// </summary>
    void Get(HitMaterial material, out AudioClip clip, out GameObject prefab)
    {
        clip = null;
        prefab = null;

        if (weapon._WeaponBulletType == WeaponBulletType.ArmorBursting)
        {
            clip = ArmorBurstingSound;
            prefab = ArmorBurstingEffect;
        }
        else
        {
            switch (material)
            {
                case HitMaterial.wood:
                    clip = hitWoodSound;
                    prefab = woodParticle;
                    break;
                case HitMaterial.metal:
                    clip = hitMetalSound;
                    prefab = metalParticle;
                    break;
                case HitMaterial.concrete:
                    clip = hitConcreteSound;
                    prefab = concreteParticle;
                    break;
                case HitMaterial.dirt:
                    clip = hitDirtSound;
                    prefab = dirtParticle;
                    break;
                case HitMaterial.pawn:               
                    prefab = hitPawnParticle;
                    break;
                case HitMaterial.zombie:
                    clip = hitZombie;
                    prefab = zombieParticle;
                    break;
                case HitMaterial.boss_metal:
                    clip = hitBossMatelSound;
                    prefab = bossMetalParticle;
                    break;
                case HitMaterial.boss_pawn:
                    clip = hitBossPawnSound;
                    prefab = bossPawnParticle;
                    break;
                case HitMaterial.bulletproof:
                    clip = BulletProofSound;
                    prefab = metalParticle;
                    break;
            }
        }
    }
    /// <summary>
    /// audio is the source passed to Init and serves shot, reload, shell, scope and bolt sounds;
    /// audio2 serves only pull-out and take-up, so their Stop calls don't cut off shots.
    /// </summary>
    AudioSource audio, audio2;
    HWeapon weapon;

    public void Init(HWeapon wp, AudioSource src, float fireRate)
    {
        audio = src;
        weapon = wp;
        // Each Init call adds another AudioSource to the weapon's GameObject.
        audio2 = wp.gameObject.AddComponent<AudioSource>();
        bulletShellSoundDelay = 1 / Mathf.Clamp(fireRate, 1f, 2f);

        if (bulletParticleGameObject != null)
        {
            bulletParticle = PoolUtils.Spawn(bulletParticleGameObject, EPoolType.Default);
            // Because SetParent below keeps local values, this becomes an offset of -0.2 on z
            // under the clip; with no clip it stays a world position.
            bulletParticle.transform.position = new Vector3(0, 0, -0.2f);
            if (wp._clip != null)
                bulletParticle.transform.SetParent(wp._clip.transform, false);
        }

        if (muzzleFlashEffect == null)
            return;
        var boltObject = UnityEngine.Object.Instantiate(muzzleFlashEffect, Vector3.zero, Quaternion.identity);
        muzzleFlash = boltObject.GetComponent<MuzzleFlashAnimate>();
        // With worldPositionStays false, the zero position from Instantiate becomes the port's
        // local origin.
        boltObject.transform.SetParent(wp._port, false);


    }
    /// <summary>
    /// Each call makes a new instance under the weapon's port, and the caller owns it; returns null
    /// when no grab prefab is set.
    /// </summary>
    public GameObject InitGrabEffect(HWeapon wp)
    {
        if (GrabEffect == null)
            return null;
        var boltObject = UnityEngine.Object.Instantiate(GrabEffect, Vector3.zero, Quaternion.identity);
        boltObject.transform.SetParent(wp._port, false);
        return boltObject;
    }

    public void PlayMuzzleFlash()
    {
        if (muzzleFlash == null)
            return;
        muzzleFlash.play();
    }

    //爆炸点足爆炸

    public void ShowBoomdk()
    {
        // Only activates the object, and throws if BengDK is not assigned.
        BengDK.gameObject.SetActive(true);
    }
    //命中
    public void PlayEffectWhenHit(RaycastHit hit)
    {
 
        Vector3 pos = hit.point;
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);

        string tag = hit.collider.tag;

        // The checks run in this order, so any tag containing "metal", boss tags included, is
        // looked up as "mat_metal".
        if (tag.Contains("metal"))
            tag = "mat_metal";
        else if (tag.Contains("wood"))
            tag = "mat_wood";
        else if (tag.Contains("concrete"))
            tag = "mat_concrete";
        else if (tag.Contains("zombie"))
            tag = "mat_zombie";
        else if(tag.Contains("boss_Armed"))
            tag = "boss_" + tag;

        if (tag == "mat_zombie")  //僵尸源
        {
            // Zombie hits inside the guard window show nothing at all, not even a bullet hole;
            // with a start time of 10 and a guard time of 5, a hit at 14 returns here.
            if (Time.time - PVELevelManager.Instance.GameStartTime <= PVELevelManager.Instance.Guardtime)
            {
                return;
            }
        }
      


        HitMaterial material;

        AudioClip clip = null;
        GameObject prefab = null;

        if (tag != null && map.TryGetValue(tag, out material))
        {
            Get(material, out clip, out prefab);
        }
        // Unmapped tags, materials without a case in Get and unassigned prefab fields all fall
        // back to the concrete particle.
        prefab = prefab == null ? concreteParticle : prefab;

        GameObject obj = PoolUtils.Spawn(prefab,pos,rot,EPoolType.Effect);


        //弹孔
        if (hit.collider.gameObject.layer != LayerMask.NameToLayer("player") && hit.collider.gameObject.layer != LayerMask.NameToLayer("enemy"))
        {
            // Holes appear only on colliders outside the "player" and "enemy" layers, and each is
            // despawned after 0.5 seconds.
            GameObject hitHole = PoolUtils.Spawn(hole, pos, rot, EPoolType.Effect);
            PoolUtils.Despawn(hitHole, 0.5f, EPoolType.Effect);
        }
        // The hole is spawned before this check, so it still appears when the particle spawn
        // returns null.
        if (obj == null)
            return;

        PoolUtils.Despawn(obj, 2, EPoolType.Effect);
        AudioSource sound = obj.GetComponent<AudioSource>();
        // Random.Range(0, 3) returns 0, 1 or 2, so about one hit in three plays a sound. It plays
        // from the spawned effect's own AudioSource, so it sounds at the hit point and needs a
        // prefab that has one.
        if (clip != null && sound != null && Random.Range(0, 3) == 0)
        {
            if (UIAudioManager.Instance.BeEnabled)
            {
                // Random pitch from 0.7 to 1.3 varies repeated hits on the same material.
                sound.pitch = Random.Range(0.7f, 1.3f);
                hitSoundVolume = Random.Range(0.3f, 0.6f);
                sound.PlayOneShot(clip, hitSoundVolume);
            }
        }
    }

    public void PlayReloadSound(float speed)
    {
        if (audio != null && UIAudioManager.Instance.BeEnabled)
        {
            // Pitch follows the reload speed, so a speed of 1.5 plays the clip faster and higher;
            // the other sound methods set pitch back to 1 before playing.
            audio.pitch = speed;
            audio.PlayOneShot(reloadSound, reloadVolume);
        }
    }

    public void PlayShootSound()
    {
        if (audio != null&& UIAudioManager.Instance.BeEnabled)
        {
            // Stop cuts off every sound still playing on the shared source, such as a reload or
            // shell sound, before the shot plays.
            audio.Stop();
            audio.pitch = 1;
            audio.PlayOneShot(shootSound, shootVolume);
        }
    }

    public void PlayPullOutSound()
    {
        if (audio2 != null && UIAudioManager.Instance.BeEnabled)
        {
            // Stopping audio2 leaves shots and reloads on the main source untouched.
            audio2.Stop();
            audio2.pitch = 1;
            audio2.PlayOneShot(Pull_out, shootVolume);
        }
    }
    public void PlayTakeUpSound()
    {
        if (audio2 != null && UIAudioManager.Instance.BeEnabled)
        {
            audio2.Stop();
            audio2.pitch = 1;
            audio2.PlayOneShot(Take_up, shootVolume);
        }
    }
    public void PlayBulletShellSound()
    {
        if (audio != null && UIAudioManager.Instance.BeEnabled)
        {
            audio.pitch = 1;
            audio.PlayOneShot(bulletShellSound, bulletShellSoundVolume);
        }
    }

    public void PlayOneShot(AudioClip clip,float volumn)
    {
        if (audio != null && UIAudioManager.Instance.BeEnabled)
        {
            audio.pitch = 1;
            audio.PlayOneShot(clip, volumn);
        }
    }

    public void PlayeOpenScopeSound()
    {
        if (audio != null && UIAudioManager.Instance.BeEnabled)
        {
            audio.pitch = 1;
            audio.PlayOneShot(openScopeSound, 1);
        }
    }
    public void PlayerCloseScopeSound()
    {
        if (audio != null && UIAudioManager.Instance.BeEnabled)
        {
            audio.pitch = 1;
            audio.PlayOneShot(closeScopeSound, 1);
        }
    }
    //拉枪栓
    public void PlayerBoltSound(float Speed)
    {
        // The bolt sound's pitch follows Speed in the same way as the reload sound.
        if (audio != null && UIAudioManager.Instance.BeEnabled)
        {
            audio.pitch = Speed;
            audio.PlayOneShot(PushSound, 1);
        }
    }

    public void OnFireEffect( bool isActive)
    {
        // Does nothing when no shell-ejection prefab was set before Init.
        if (bulletParticle == null)
            return;

        bulletParticle.gameObject.SetActive(isActive);
    }

    public void OnDestroy()
    {
    }

    #endregion
}
