/*
 * Base payload type; its shared None instance serves messages that carry no data.
 */
namespace Terminus.Game.Messages
{
    public class MessageArgs
    {
        public static readonly MessageArgs None = new MessageArgs();

        public override string ToString()
        {
            return "()";
        }
    }
}
