using UnityEngine;

// GameRoot's login manager: sign-in runs through EnterPage and CloudSaveService; this holds nothing of its own.
public class LoginManager : MonoBehaviour
{
    public void Init()
    {
    }
}
