/*
 * Data record holding an award's id, count and rev.
 */
using Response;

namespace Response
{
	public class SrvAward
	{
		public int id;
		public int count;
		public int rev;
	}
}
