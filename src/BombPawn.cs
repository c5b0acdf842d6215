/*
 * Declares a Pawn subtype that adds no members of its own.
 */
using Ixvovik;
using UnityEngine;

public class BombPawn : Pawn
{

}
