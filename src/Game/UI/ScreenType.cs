/*
 * The screen kinds that IScreen implementations report as their ScreenType.
 */
namespace Terminus.Game.UI
{
	public enum ScreenType
	{
		EnterEmail,
		LoginOffer,
		Supplies
	}
}
