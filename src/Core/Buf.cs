namespace Terminus.Core
{
	/// <summary>
	/// A buff or an item on a unit; effects mark it for destruction through ModificationParam.destroyBuf.
	/// </summary>
	public class Buf
	{
		public string techName;
		public int level;
	}
}
