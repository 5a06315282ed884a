/*
 * Which answer buttons a modal window gets: one OK, or Yes and No.
 */
namespace Terminus.UI.ModalWindows
{
    public enum Buttons
    {
        SingleAccept,
        YesNo
    }
}
