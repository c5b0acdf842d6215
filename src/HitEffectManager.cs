using UnityEngine;

// GameRoot declares a field of this manager but never creates it.
public class HitEffectManager : MonoBehaviour
{
}
