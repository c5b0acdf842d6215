/*
 * Declares an empty class in the Ixvovik namespace with no members.
 */
using UnityEngine;


namespace Ixvovik
{
	public class NetworkDefine
	{
	}
}
