// Stand-in for two runtimes that ship with the Unity engine and are not served, Boo's
// (Boo.Lang.Runtime) and UnityScript's (UnityScript.Lang): only the members that src/ calls.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boxed numbers compare by value, whatever their types.
		public static bool EqualityOperator(object lhs, object rhs) =>
			lhs is IConvertible && rhs is IConvertible && lhs is not string && rhs is not string
				? Convert.ToDouble(lhs) == Convert.ToDouble(rhs)
				: Equals(lhs, rhs);

		public static string op_Addition(string lhs, object rhs) => lhs + rhs;

		public static int UnboxInt32(object value) => Convert.ToInt32(value);
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// Truncates toward zero.
		public static int parseInt(float value) => (int)value;
	}
}
