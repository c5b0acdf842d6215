/*
 * Public hook that plays the UI audio effect for the win page star.
 */
using UnityEngine;

public class AnimationUtil : MonoBehaviour
{
    
    public void OnWinPageStarStart()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_WinPage_Star, 1f, false);
    }

}
