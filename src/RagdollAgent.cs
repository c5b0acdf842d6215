/*
 * Switches a character between animated and physics-driven ragdoll states. Awake finds a chest
 * bone for impulses and makes every child Rigidbody kinematic, gravity-free and
 * trigger-collidered. The ShowDead variants make all bones dynamic with solid colliders,
 * optionally pushing one bone with an impulse. ResetRagdoll restores the inert state and clears
 * velocities.
 */
using UnityEngine;

public class RagdollAgent : MonoBehaviour
{
    private Rigidbody[] _allBones;
    private Collider[] _allColliders;
    private Rigidbody _chestRigidbody;
    private bool CheckTimeReduction;
    protected virtual void Awake()
    {
        // Hierarchy paths are tried in order and the first one found is used, covering the
        // different skeleton layouts.
        var tran = gameObject.transform.Find("Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine");
        if (tran == null)
        {
            tran = gameObject.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
        }

        if (tran == null)
        {
            tran = gameObject.transform.Find("Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
        }

        if (tran == null)
        {
            tran = gameObject.transform.Find("Dummy001/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
        }
        if (tran == null)
        {
            tran = gameObject.transform.Find("Spider_armor/Dummy001/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
        }

        if (tran == null)
        {
            tran = gameObject.transform.Find("Crazy_boy/Dummy001/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
        }

        if (tran == null)
        {
            tran = gameObject.transform.Find("Dummy001/Bone001");
        }

        if (tran == null)
        {
            tran = gameObject.transform.Find("Dummy001/Bone025");
        }

        _chestRigidbody = tran.gameObject.GetComponent<Rigidbody>();

        // If the found bone has no Rigidbody, this fixed Bip01 Spine1 path is the fallback.
        if (_chestRigidbody == null)
        {
            tran = gameObject.transform.Find("Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
            _chestRigidbody = tran.gameObject.GetComponent<Rigidbody>();
        }

        _allBones = GetComponentsInChildren<Rigidbody>();
        for (var i = 0; i < _allBones.Length; ++i)
        {
            _allBones[i].isKinematic = true;
            _allBones[i].useGravity = false;

            var collider = _allBones[i].GetComponent<Collider>();
            if (collider != null)
            {
                // Trigger colliders give no collision response, so the bones don't push other
                // colliders while the character is animated.
                collider.isTrigger = true;
            }
        }
    }

    public virtual void ShowDead(GameObject hitPart, Vector3 direction, float hitForce, Vector3 hitPoint)
    {
        for (var i = 0; i < _allBones.Length; ++i)
        {
            if (_allBones[i] != null)
            {
                _allBones[i].useGravity = true;
                _allBones[i].isKinematic = false;

                var collider = _allBones[i].GetComponent<Collider>();
                     
                if (collider)
                {
                    collider.isTrigger = false;
                    
                }
            }
        }

        if (hitPart != null)
        {
            // A supplied hit part replaces the stored chest body, and the replacement stays for
            // later calls such as ShowFightDead. The first Rigidbody on the part or its children
            // takes the impulse.
            _chestRigidbody = hitPart.GetComponentInChildren<Rigidbody>();
        }

        // The impulse is the normalized direction times hitForce, applied at hitPoint, so an
        // off-centre point also spins the body.
        _chestRigidbody.AddForceAtPosition(direction.normalized * hitForce, hitPoint, ForceMode.Impulse);
        CheckTimeReduction = true;
    }

    void Update()
    {
    }

    public virtual void ResetRagdoll()
    {
        for (var i = 0; i < _allBones.Length; ++i)
        {
            _allBones[i].isKinematic = true;
            _allBones[i].useGravity = false;
            // Velocities are zeroed so a reused ragdoll starts still the next time it is released.
            _allBones[i].velocity = Vector3.zero;
            _allBones[i].angularVelocity = Vector3.zero;

            var collider = _allBones[i].GetComponent<Collider>();

            if (collider != null)
            {
                collider.isTrigger = true;
            }
        }
    }

    /// <summary>
    /// Same release as ShowDead but with no impulse, so the body just falls.
    /// </summary>
    public virtual void ShowDeadWithoutHit()
    {
        for (var i = 0; i < _allBones.Length; ++i)
        {
            _allBones[i].useGravity = true;
            _allBones[i].isKinematic = false;
            var collider = _allBones[i].GetComponent<Collider>();

            if (collider)
            {
                collider.isTrigger = false;
            }
        }
    }

    /// <summary>
    /// Releases every bone and then always pushes the stored chest body, which may be a hit part
    /// set by an earlier ShowDead.
    /// </summary>
    public virtual void ShowFightDead(Vector3 direction, float hitForce, Vector3 hitPoint)
    {
        for (var i = 0; i < _allBones.Length; ++i)
        {
            _allBones[i].useGravity = true;
            _allBones[i].isKinematic = false;
            var collider = _allBones[i].GetComponent<Collider>();

            if (collider)
            {
                collider.isTrigger = false;
            }
        }

        _chestRigidbody.AddForceAtPosition(direction.normalized * hitForce, hitPoint, ForceMode.Impulse);
    }
}
