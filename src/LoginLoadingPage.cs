/*
 * Page type whose only member is an empty Start, so it adds no behaviour to PageBase.
 */
using UnityEngine;

public class LoginLoadingPage : PageBase 
{

    void Start()
    {
        
    }

}
