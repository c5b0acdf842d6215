/*
 * AIPlayer subclass that adds no members of its own.
 */
using UnityEngine;


public class AIPlayerShuttle : AIPlayer {
}
