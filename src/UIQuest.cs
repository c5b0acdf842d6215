/*
 * Sets a quest row's description text and shows its star when the quest is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuest : MonoBehaviour {
    public string Description { set { _text.text = value; } }
    public bool IsCompleted { set{_star.SetActive(value);} }

    [SerializeField]
    private GameObject _star;


    [SerializeField]
    private Text _text;

    
}
