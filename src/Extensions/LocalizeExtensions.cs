/*
 * Fills parameters and terms on I2 Localize components. The parameter setters store values on a
 * LocalizationParamsManager on the same object, adding one on first use, and the generic versions
 * return the Localize for chaining.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Terminus.Extensions
{
    public static class LocalizeExtensions
    {
        public static Localize SetParam<T>(this Localize localize, string paramTitle, T paramValue)
        {
            // ToString is called on the value, so a null reference-type value throws here.
            localize.SetParam(paramTitle, paramValue.ToString());

            return localize;
        }

        /// <summary>
        /// Fills the term's {[VALUE]} parameter.
        /// </summary>
        public static Localize SetValueParam<T>(this Localize localize, T value)
        {
            return localize.SetParam("VALUE", value);
        }

        public static void SetParam(this Localize localize, string paramTitle, string paramValue)
        {
            localize.GetOrAddComponent<LocalizationParamsManager>().SetParameterValue(paramTitle, paramValue, true);
        }

        public static Localize SetTerm(this TMP_Text text, string term)
        {
            // Requires a Localize component already on the text object; unlike SetParam, none is
            // added here.
            var localize = text.GetComponent<Localize>();
            localize.SetTerm(term);
            return localize;
        }
    }
}
