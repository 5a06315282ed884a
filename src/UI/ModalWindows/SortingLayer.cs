namespace Terminus.UI.ModalWindows
{
	public enum SortingLayer
	{
		BattleResults
	}
}
