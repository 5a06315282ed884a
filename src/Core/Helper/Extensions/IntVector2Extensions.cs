namespace Terminus.Core.Helper.Extensions
{



	/// <summary>Extension methods for <see cref="IntVector2"/> class.
	/// </summary>
	public static class IntVector2Extensions
	{

		/// <summary>Gets whether specified <see cref="IntBounds"/> contains specified <see cref="IntVector2"/> bounds.
		/// </summary>
		public static bool ContainsComponents(this IntBounds b, IntVector2 v)
		{
			// Both x and y are tested against the same bounds, so each component must lie inside b
			// on its own.
			return b.Contains(v.x) && b.Contains(v.y);
		}

	}

}
