/*
 * Declares a MonoBehaviour component with no members.
 */
using UnityEngine;


namespace Ixvovik
{
    public class NetworkLogic : MonoBehaviour
    {
    }
}
