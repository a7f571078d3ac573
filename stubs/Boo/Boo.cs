// Stand-in for the Boo runtime (Boo.Lang, Boo.Lang.Runtime) as used by decompiled UnityScript code: ICallable and RuntimeServices.
using System;
using System.Globalization;

namespace Boo.Lang
{
	// Only ICallable is declared here: scripts import Boo.Lang beside System.Collections.Generic, so no List/Hash.
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static string Str(object o) => o == null ? "" : Convert.ToString(o, CultureInfo.InvariantCulture);
		static bool IsNumber(object o) => o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong || o is float || o is double || o is decimal;

		// Boo's "+" with a string operand concatenates; with two numbers it adds.
		public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);
		public static string op_Addition(string lhs, object rhs) => string.Concat(lhs, Str(rhs));
		public static string op_Addition(object lhs, string rhs) => string.Concat(Str(lhs), rhs);
		public static object op_Addition(object lhs, object rhs)
		{
			if (lhs is string || rhs is string) return Str(lhs) + Str(rhs);
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				if (lhs is double || lhs is float || rhs is double || rhs is float || lhs is decimal || rhs is decimal)
					return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) + Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
				return Convert.ToInt64(lhs, CultureInfo.InvariantCulture) + Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
			}
			throw new InvalidOperationException("operator + not defined for " + lhs?.GetType() + " and " + rhs?.GetType());
		}

		// Boo truth: null, false, numeric zero and the empty string are false; anything else true.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length > 0;
			if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			if (value is UnityEngine.Object uo) return uo != null;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType == null || toType.IsInstanceOfType(value)) return value;
			if (toType.IsEnum) return Enum.ToObject(toType, value);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null) return rhs is UnityEngine.Object ur && ur == null;
			if (rhs == null) return lhs is UnityEngine.Object ul && ul == null;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}
	}
}
