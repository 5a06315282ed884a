/*
 * Null-safe invocation helpers for Action and Func delegates with up to four arguments. A null
 * Action does nothing, and a null Func returns the supplied default instead of throwing.
 */
using System;

namespace Terminus.Extensions
{
	public static class ActionExtensions
	{
		/// <summary>
		/// Lets code fire optional callbacks, as in onDone.Call(), without a null check at each
		/// call site.
		/// </summary>
		public static void Call(this Action action)
		{
			action?.Invoke();
		}

		public static void Call<T>(this Action<T> action, T arg)
		{
			action?.Invoke(arg);
		}

		public static void Call<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			action?.Invoke(arg1, arg2);
		}

		public static void Call<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
		{
			action?.Invoke(arg1, arg2, arg3);
		}
		
		public static void Call<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
		{
			action?.Invoke(arg1, arg2, arg3, arg4);
		}

		/// <summary>
		/// The default is used only when func is null. A non-null func's result is returned even
		/// when it equals default(T).
		/// </summary>
		public static T Call<T>(this Func<T> func, T @default = default)
		{
			return func == null ? @default : func();
		}

		/// <summary>
		/// The default follows the arguments, so for a null Func&lt;int,string&gt;, func.Call(5)
		/// passes 5 as arg1 and returns null.
		/// </summary>
		public static T Call<T1, T>(this Func<T1, T> func, T1 arg1, T @default = default)
		{
			return func == null ? @default : func(arg1);
		}

		public static T Call<T1, T2, T>(this Func<T1, T2, T> func, T1 arg1, T2 arg2, T @default = default)
		{
			return func == null ? @default : func(arg1, arg2);
		}

		public static T Call<T1, T2, T3, T>(this Func<T1, T2, T3, T> func, T1 arg1, T2 arg2, T3 arg3, T @default = default)
		{
			return func == null ? @default : func(arg1, arg2, arg3);
		}
		
		public static T Call<T1, T2, T3, T4, T>(this Func<T1, T2, T3, T4, T> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T @default = default)
		{
			return func == null ? @default : func(arg1, arg2, arg3, arg4);
		}
	}
}
