/*
 * Parses floats with the en-US culture, so '.' is the decimal separator whatever the machine's
 * culture. Parse throws on bad text, while TryParse returns false instead.
 */
using System.Globalization;

namespace Terminus.Core.Helper
{
    public static class FloatHelper
    {
        public static System.Globalization.CultureInfo Info = new System.Globalization.CultureInfo("en-US");
        public static float Parse(string value)
        {
            return float.Parse(value, Info);
        }

        public static bool TryParse(string value, out float parsedValue)
        {
            return float.TryParse(value, NumberStyles.Float, FloatHelper.Info, out parsedValue);
        }
    }
}
