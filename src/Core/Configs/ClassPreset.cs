/*
 * Base stats for a card's class; CardFactory copies each one into the unit's stat table.
 */
namespace Terminus.Core.Configs
{
	public sealed class ClassPreset
	{
		public string Id { get; set; }
		public int Hp { get; set; }
		public int At { get; set; }
		public int Stride { get; set; }
		public int Range { get; set; }
		public int Resist { get; set; }
		public int Coat { get; set; }
	}
}
