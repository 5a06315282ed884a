namespace Terminus.UI.ModalWindows
{
    /// <summary>
    /// The body of a modal window: the host shows it when the window opens and hides it when it closes.
    /// </summary>
    public interface IModalWindowContent
    {
        void Show(ModalWindowHostBehaviour host);

        void Hide(ModalWindowHostBehaviour host);
    }
}
