/*
 * Runs an Animator on unscaled time and manages child effects. RandomChild shows one random child
 * and plays its animation, AniFunction hides this object, and disabling hides every child.
 */
using UnityEngine;
using System.Collections.Generic;

public class AniCtrl : MonoBehaviour {

    private Animator animator;
    private List<GameObject> Killobj = new List<GameObject>();
	void Start () {

        this.animator = this.gameObject.GetComponent<Animator>();
        // Unscaled time keeps the animation playing while Time.timeScale is zero or slowed.
        this.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
	}
	
	void Update () {
	
	}

    public void AniFunction()
    {
        this.gameObject.SetActive(false);
    }

    public void RandomChild()
    {
        int cc = this.transform.childCount;
        int ccNum = this.transform.childCount;
        // Integer Random.Range excludes its upper bound, so i is always a valid child index when
        // at least one child exists.
        int i = Random.Range(0, ccNum);
        Transform child = this.transform.GetChild(i);
        child.gameObject.SetActive(true);
        child.GetComponent<Animator>().Play("killguangban");
    }

    private void OnDisable()
    {
        Killobj.Clear();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Killobj.Add(this.transform.GetChild(i).gameObject);
        }

        if (Killobj != null)
        {
            for (int i = 0; i < Killobj.Count; i++)
            {
                Killobj[i].SetActive(false); }

        }
    }
}
