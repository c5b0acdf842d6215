// Plays a named UI animation state on the object's Animator.
using UnityEngine;

public class UIAniAgent : MonoBehaviour
{
    public Animator animator;

    public void Play(string state)
    {
        if (animator == null) animator = GetComponent<Animator>();
        animator.Play(state);
    }
}
