// Stand-in for I2 Localization's LocalizationParamsManager: named parameter values for the translations shown on its object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour
    {
        [Serializable]
        public struct ParamValue
        {
            public string Name;
            public string Value;
        }

        public List<ParamValue> _Params = new List<ParamValue>();

        public string GetParameterValue(string ParamName)
        {
            var index = _Params.FindIndex(p => p.Name == ParamName);
            return index < 0 ? null : _Params[index].Value;
        }

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            var index = _Params.FindIndex(p => p.Name == ParamName);
            var param = new ParamValue {Name = ParamName, Value = ParamValue};
            if (index < 0)
            {
                _Params.Add(param);
            }
            else
            {
                _Params[index] = param;
            }
            if (localize)
            {
                foreach (var target in GetComponents<Localize>())
                {
                    target.OnLocalize(true);
                }
            }
        }
    }
}
