using I2.Loc;

namespace Terminus.Extensions
{
    public static class TextParam
    {
        /// <summary>
        /// Sets the text's VALUE parameter.
        /// </summary>
        public static Localize SetValueParam<T>(Localize localize, T value)
        {
            return localize.SetValueParam(value);
        }
    }
}
