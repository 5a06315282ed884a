using System;

namespace Terminus.Game.SaveLoad
{
	/// <summary>
	/// A building's running job; Finish is null while it runs with no end.
	/// </summary>
	public sealed class BuildingJobState
	{
		public DateTime Start;
		public DateTime? Finish;
	}
}
