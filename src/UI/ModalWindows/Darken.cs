/*
 * A one-value enum, Solid, taken by MessageBox.ShowContentPrefab as its darken argument.
 */
namespace Terminus.UI.ModalWindows
{
	public enum Darken
	{
		Solid
	}
}
