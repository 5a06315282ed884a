/*
 * Stores effect parameters as strings that can also be read as int or float. CVar keeps all three
 * forms in step whenever one of them is set, and Params maps names to CVars with defaults for
 * missing names. OperationEffectParams layers an override Params over a base one: reads check the
 * override first, Upgrade changes only the override, and FlashOverride discards it.
 */
using System.Collections.Generic;


namespace Terminus.Core.Effects
{
	using System;

	public class CVar {
		/// <summary>
		/// Used only by Clone, which copies the three fields directly without parsing again.
		/// </summary>
		private CVar()
		{ }
		
		public CVar(string v)
		{
			String = v;
		}

		public CVar(int v)
		{
			Int = v;
		}

		public CVar(float v)
		{
			Float = v;
		}

		private string _string = default(string);

		public float Float {
			get { return _float; }
			set {
				_float = value;
				// Int is floored, so 2.7 gives 2 and -2.7 gives -3.
				_int = (int) Math.Floor(value);
				_string = value.ToString(Terminus.Core.Helper.FloatHelper.Info);
			}
		}
		public int Int {
			get { return _int; }
			set {
				_float = value;
				_int = value;
				_string = value.ToString(Terminus.Core.Helper.FloatHelper.Info);
			}
		}
		public string String {
			get { return _string; }
			set {
				// Parses as int first, then float, then bool. A string that is none of these reads
				// as 0 in both Int and Float.
				int intRes;
				if (!int.TryParse(value, out intRes))
				{
					intRes = 0;
				}
				_int = intRes;
				float floatRes;
				if (!Terminus.Core.Helper.FloatHelper.TryParse(value, out floatRes))
				{
					bool boolRes;
					if (!System.Boolean.TryParse(value, out boolRes))
					{
						floatRes = _int;
					}
					else
					{
						// "true" or "false" becomes 1 or 0 in both Int and Float.
						floatRes = boolRes ? 1 : 0;
						intRes = _int = boolRes ? 1 : 0;
					}
				}
				_float = floatRes;

				_string = value;
			}
		}

		public bool IsBool()
		{
			bool boolRes;
			return System.Boolean.TryParse(_string, out boolRes);
		}

		public bool IsFloat()
		{
			float floatRes;
			return Terminus.Core.Helper.FloatHelper.TryParse(_string, out floatRes);
		}

		float _float = default(float);
		int	_int = default(int);

		public CVar Clone()
		{
			return new CVar { _float = _float, _int = _int, _string = _string };
		}
	}



	public class Params
	{
		private Dictionary<string, CVar> _params = new Dictionary<string, CVar>();
		public Params() 
		{ }
		public Params(Dictionary<string, string> src)
		{
			foreach (var kv in src)
            {
                _params.Add(kv.Key, new CVar(kv.Value));
			}
		}
		public string AsString(string param)
		{
			CVar obj;
			if(!_params.TryGetValue(param, out obj))
			{
				// Missing names read as an empty string, 0, false or 0 rather than throwing.
				return "";
			}
			return obj.String;
		}
		public int AsInt(string param)
		{
			CVar obj;
			if(!_params.TryGetValue(param, out obj))
			{
				return 0;
			}
			return obj.Int;
		}
		public bool IsFloat(string param)
		{
			CVar obj;
			if(!_params.TryGetValue(param, out obj))
			{
				return false;
			}
			return obj.IsFloat();
		}
		public float AsFloat(string param)
		{
			CVar obj;
			if(!_params.TryGetValue(param, out obj))
			{
				return 0;
			}
			return obj.Float;
		}

		public bool IsExists(string param)
		{
			return _params.ContainsKey(param);
		}

		/// <summary>
		/// New and Replace both overwrite any existing value.
		/// </summary>
		public void New(string param, string value)
		{
			_params[param] = new CVar(value);
		}

		public void Replace(string param, string value)
		{
			_params[param] = new CVar(value);
		}

		public void Add(string param, string value)
		{
			CVar newValue = new CVar(value);
			// A numeric value is added to the current float, with a missing name counting as 0;
			// for example, current "3" plus "2" stores 5 as a float CVar. A non-numeric value
			// replaces the entry.
			if(newValue.IsFloat())
			{
				_params[param] = new CVar(AsFloat(param) + newValue.Float);
			}
			else
			{
				_params[param] = new CVar(value);
			}
		}

		public void Mult(string param, string value)
		{
			CVar newValue = new CVar(value);
			if(newValue.IsFloat())
			{
				// A missing name reads as 0, which gives a product of 0.
				_params[param] = new CVar(AsFloat(param) * newValue.Float);
			}
			else
			{
				_params[param] = new CVar(value);
			}
		}
		
		public Params Clone()
		{
			Params res = new Params();
			foreach (KeyValuePair<string, CVar> i in this._params)
				res._params.Add(i.Key, i.Value.Clone());
			return res;
		}
	}



	public class OperationEffectParams
	{
		private Params _base;
		private Params _override;


		public OperationEffectParams(Dictionary<string,string> src)
		{
			_base = new Params(src);
			_override = new Params();
		}

		/// <summary>
		/// Drops all upgrades, so reads fall back to the base values.
		/// </summary>
		public void FlashOverride()
		{
			_override = new Params();
		}

		public string AsString(string param)
		{
			if (_override.IsExists(param))
				return _override.AsString(param);
			return _base.AsString(param);
		}
		public int AsInt(string param)
		{
			if (_override.IsExists(param))
				return _override.AsInt(param);
			return _base.AsInt(param);
		}
		public bool IsFloat(string param)
		{
			if (_override.IsExists(param))
				return _override.IsFloat(param);
			return _base.IsFloat(param);
		}
		public float AsFloat(string param)
		{
			if (_override.IsExists(param))
				return _override.AsFloat(param);
			return _base.AsFloat(param);
		}
		public bool IsExists(string param)
		{
			return _override.IsExists(param) || _base.IsExists(param);
		}

		/// <summary>
		/// modes : add, replace, mult
		/// </summary>
		public void Upgrade(string mode, string param, string value)
		{
			// Seeds the override with the base string so that add and mult build on the base
			// value; for example, base amount "10" upgraded with mult "1.5" reads 15. A missing
			// base seeds "", which reads as 0.
			if (!_override.IsExists(param))
				_override.New(param, this._base.AsString(param));
			// Unknown modes leave only the seeded copy of the base value.
			switch (mode)
			{
				case "replace": _override.Replace(param, value);
					break;
				case "add": _override.Add(param, value);
					break;
				case "mult": _override.Mult(param, value);
					break;
			}
		}
		
		public OperationEffectParams Clone()
		{
			// MemberwiseClone alone would share both Params with the original, so each is replaced
			// by its own clone.
			OperationEffectParams res = (OperationEffectParams)this.MemberwiseClone();
			res._base = this._base == null ? null : this._base.Clone();
			res._override = this._override == null ? null : this._override.Clone();
			
			return res;
		}
		
	}
}
