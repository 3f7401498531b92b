// Stand-in for the Boo runtime's Boo.Lang.Runtime.RuntimeServices (operators and coercions of UnityScript-compiled code).
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			if (toType == typeof(string))
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (toType == typeof(ICallable) && value is Delegate d)
				return new DelegateCallable(d);
			// Only strings and delegates are converted here; the Boo runtime's Coerce also applies
			// numeric and implicit conversion operators.
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		// Unity objects override Equals, so a destroyed object equals null here too.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;
			if (lhs == null)
				return rhs.Equals(null);
			return lhs.Equals(rhs);
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		class DelegateCallable : ICallable
		{
			readonly Delegate target;

			public DelegateCallable(Delegate d)
			{
				target = d;
			}

			public object Call(object[] args)
			{
				return target.DynamicInvoke(target.Method.GetParameters().Length == 0 ? null : args);
			}
		}
	}
}
