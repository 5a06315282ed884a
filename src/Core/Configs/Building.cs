/*
 * The kinds of building a config can name, four in all.
 */
namespace Terminus.Core.Configs
{
	public enum Building
	{
		Alchemist,
		Market,
		Tavern,
		Mine
	}
}
