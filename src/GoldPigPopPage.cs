/*
 * Sets its label once from the localization lookup when started; the per-frame Update does
 * nothing.
 */
using Ixvovik;
using UnityEngine;

public class GoldPigPopPage : MonoBehaviour
{
    public Label text;
    void Start()
    {
        text.Text = Localization.Instance.GetText(string.Empty);
    }

    void Update()
    {

    }   
}
