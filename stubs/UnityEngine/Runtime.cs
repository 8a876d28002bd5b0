// Stand-in for the UnityScript runtime (Boo.Lang.Runtime, UnityScript.Lang): the late-bound member access,
// operators, conversions and the dynamic Array that scripts compiled from UnityScript call.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang {}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const BindingFlags NoWrap = BindingFlags.DoNotWrapExceptions;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		// A Type target means its static members.
		static Type Target(object target, out object inst, out BindingFlags kind)
		{
			Type t = target as Type;
			if (t != null) { inst = null; kind = BindingFlags.Static; return t; }
			inst = target; kind = BindingFlags.Instance;
			return target.GetType();
		}

		static MemberInfo Member(Type type, string name, BindingFlags kind)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, kind | Any);
				if (p != null && p.GetIndexParameters().Length == 0) return p;
				FieldInfo f = t.GetField(name, kind | Any);
				if (f != null) return f;
			}
			throw new MissingMemberException(type.FullName, name);
		}

		public static object GetProperty(object target, string name)
		{
			object inst; BindingFlags kind;
			MemberInfo m = Member(Target(target, out inst, out kind), name, kind);
			PropertyInfo p = m as PropertyInfo;
			return p != null ? p.GetValue(inst, NoWrap, null, null, null) : ((FieldInfo)m).GetValue(inst);
		}

		// On a boxed struct this changes the box itself.
		public static void SetProperty(object target, string name, object value)
		{
			object inst; BindingFlags kind;
			MemberInfo m = Member(Target(target, out inst, out kind), name, kind);
			PropertyInfo p = m as PropertyInfo;
			if (p != null) p.SetValue(inst, Coerce(value, p.PropertyType), NoWrap, null, null, null);
			else ((FieldInfo)m).SetValue(inst, Coerce(value, ((FieldInfo)m).FieldType));
		}

		public static object Invoke(object target, string name, object[] args)
		{
			object inst; BindingFlags kind;
			Type type = Target(target, out inst, out kind);
			MethodInfo best = null; int score = -1;
			Pick(type, name, kind, args, ref best, ref score);
			if (best == null) throw new MissingMethodException(type.FullName, name);
			return Call(best, inst, args);
		}

		static void Pick(Type type, string name, BindingFlags kind, object[] args, ref MethodInfo best, ref int score)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(kind | Any))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int s = Match(m.GetParameters(), args, null);
					if (s > score) { best = m; score = s; }
				}
		}

		static object Call(MethodInfo m, object inst, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] conv = new object[ps.Length];
			Match(ps, args, conv);
			return m.Invoke(inst, NoWrap, null, conv, null);
		}

		// How well args fit the parameters (-1: not at all); fills conv with the converted args when given.
		static int Match(ParameterInfo[] ps, object[] args, object[] conv)
		{
			int n = ps.Length, score = 0;
			bool packed = n > 0 && ps[n - 1].IsDefined(typeof(ParamArrayAttribute), false)
				&& !(args.Length == n && Fit(args[n - 1], ps[n - 1].ParameterType) >= 0);
			if (packed ? args.Length < n - 1 : args.Length != n) return -1;
			int fixedCount = packed ? n - 1 : n;
			for (int i = 0; i < fixedCount; i++)
			{
				int f = Fit(args[i], ps[i].ParameterType);
				if (f < 0) return -1;
				score += f;
				if (conv != null) conv[i] = Coerce(args[i], ps[i].ParameterType);
			}
			if (!packed) return score;
			Type et = ps[n - 1].ParameterType.GetElementType();
			System.Array rest = conv != null ? System.Array.CreateInstance(et, args.Length - fixedCount) : null;
			for (int i = fixedCount; i < args.Length; i++)
			{
				int f = Fit(args[i], et);
				if (f < 0) return -1;
				score += f;
				if (rest != null) rest.SetValue(Coerce(args[i], et), i - fixedCount);
			}
			if (conv != null) conv[n - 1] = rest;
			return score;
		}

		static int Fit(object a, Type p)
		{
			if (p.IsByRef) return -1;
			if (a == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null ? 2 : -1;
			Type t = a.GetType();
			if (t == p) return 4;
			if (p.IsInstanceOfType(a)) return 3;
			if (IsNum(t) && IsNum(p)) return 2;
			return Conversion(t, p) != null ? 1 : -1;
		}

		static bool IsNum(Type t)
		{
			TypeCode c = Type.GetTypeCode(t);
			return !t.IsEnum && c >= TypeCode.SByte && c <= TypeCode.Decimal;
		}

		// A user op_Implicit (or else op_Explicit) from one type to the other, declared on either.
		static MethodInfo Conversion(Type from, Type to)
		{
			foreach (string name in new string[] { "op_Implicit", "op_Explicit" })
				foreach (Type t in new Type[] { to, from })
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					{
						if (m.Name != name || !to.IsAssignableFrom(m.ReturnType)) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
					}
			return null;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			Type t = value.GetType();
			if (IsNum(t) && IsNum(toType)) return Convert.ChangeType(value, toType, Inv);
			MethodInfo m = Conversion(t, toType);
			return m != null ? m.Invoke(null, NoWrap, null, new object[] { value }, null) : value;
		}

		public static object InvokeBinaryOperator(string op, object lhs, object rhs)
		{
			if (op == "op_Addition" && (lhs is string || rhs is string)) return Str(lhs) + Str(rhs);
			if (lhs != null && rhs != null && IsNum(lhs.GetType()) && IsNum(rhs.GetType())) return Numeric(op, lhs, rhs);
			object[] args = { lhs, rhs };
			MethodInfo best = null; int score = -1;
			if (lhs != null) Pick(lhs.GetType(), op, BindingFlags.Static, args, ref best, ref score);
			if (rhs != null) Pick(rhs.GetType(), op, BindingFlags.Static, args, ref best, ref score);
			if (best != null) return Call(best, null, args);
			if (op == "op_Equality") return EqualityOperator(lhs, rhs);
			if (op == "op_Inequality") return !EqualityOperator(lhs, rhs);
			throw new InvalidOperationException(op + " is not defined for " + Name(lhs) + " and " + Name(rhs));
		}

		static string Name(object o) { return o == null ? "null" : o.GetType().Name; }

		static string Str(object o) { return Convert.ToString(o, Inv); }

		// int op int is int (division truncates), long if either is long, float if either is float, double if either is double.
		static object Numeric(string op, object lhs, object rhs)
		{
			TypeCode c = (TypeCode)Math.Max((int)Type.GetTypeCode(lhs.GetType()), (int)Type.GetTypeCode(rhs.GetType()));
			double x = Convert.ToDouble(lhs, Inv), y = Convert.ToDouble(rhs, Inv), r;
			switch (op)
			{
				case "op_Addition": r = x + y; break;
				case "op_Subtraction": r = x - y; break;
				case "op_Multiply": r = x * y; break;
				case "op_Division": r = c >= TypeCode.Single ? x / y : Math.Truncate(x / y); break;
				case "op_Modulus": r = x % y; break;
				case "op_LessThan": return x < y;
				case "op_GreaterThan": return x > y;
				case "op_LessThanOrEqual": return x <= y;
				case "op_GreaterThanOrEqual": return x >= y;
				case "op_Equality": return x == y;
				case "op_Inequality": return x != y;
				default: throw new InvalidOperationException(op);
			}
			if (c == TypeCode.Single) return (float)r;
			if (c >= TypeCode.Double) return r;
			return c >= TypeCode.Int64 ? (object)(long)r : unchecked((int)(long)r);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			string s = value as string;
			if (s != null) return s.Length > 0;
			if (IsNum(value.GetType())) return Convert.ToDouble(value, Inv) != 0;
			return true;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if ((lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object))
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			if (lhs == null || rhs == null) return false;
			if (IsNum(lhs.GetType()) && IsNum(rhs.GetType())) return (bool)Numeric("op_Equality", lhs, rhs);
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value)
		{
			return value is int ? (int)value : Convert.ToInt32(value, Inv);
		}

		public static float UnboxSingle(object value)
		{
			return value is float ? (float)value : Convert.ToSingle(value, Inv);
		}

		public static int NormalizeArrayIndex(System.Array array, int index)
		{
			return index < 0 ? index + array.Length : index;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + Str(rhs);
		}
	}
}

namespace UnityScript.Lang
{
	using Boo.Lang.Runtime;

	// The dynamic Array: a list of objects that grows when set past its end.
	[Serializable]
	public class Array : ArrayList
	{
		public override object this[int index]
		{
			get { return base[index]; }
			set
			{
				while (Count <= index) base.Add(null);
				base[index] = value;
			}
		}

		/// <summary>
		/// Read-only in this stub; the length of UnityScript's own Array can also be set, which
		/// resizes the array.
		/// </summary>
		public int length { get { return Count; } }
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return RuntimeServices.Invoke(target, name, args);
		}

		public static IEnumerator GetEnumerator(object obj)
		{
			IEnumerator e = obj as IEnumerator;
			return e != null ? e : ((IEnumerable)obj).GetEnumerator();
		}

		/// <summary>
		/// Empty in this stub, so nothing is written back; in UnityScript's runtime this call
		/// stores a changed for-in loop value back into the list being walked.
		/// </summary>
		public static void Update(IEnumerator enumerator, object newValue) {}
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(string value)
		{
			return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static float parseFloat(int value)
		{
			return value;
		}

		// "12.7" gives 12.
		public static int parseInt(string value)
		{
			int i;
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			return (int)double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
