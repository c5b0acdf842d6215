/*
 * Page type that declares no members beyond what PageBase provides.
 */
using UnityEngine;

public class LoginPage : PageBase
{
    
}
