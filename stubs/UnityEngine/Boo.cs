// Stand-in for the Boo.Lang and UnityScript.Lang runtimes that Unity ships (not their code): the
// late-bound calls of scripts converted from UnityScript. Members are found by name, public or
// not, and values are converted to the member's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Boo.Lang
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DuckTypedAttribute : System.Attribute { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static MemberInfo Member(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, All | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (m != null) return m;
            }
            throw new MissingMemberException(type.Name, name);
        }
        internal static object Get(object target, string name)
        {
            if (name == "length" && target is System.Array array) return array.Length;
            MemberInfo m = Member(target.GetType(), name);
            return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
        }

        public static object SetProperty(object target, string name, object value)
        {
            MemberInfo m = Member(target.GetType(), name);
            if (m is FieldInfo f) f.SetValue(target, Host.Convert(value, f.FieldType));
            else ((PropertyInfo)m).SetValue(target, Host.Convert(value, ((PropertyInfo)m).PropertyType));
            return value;
        }
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is UnityEngine.Object o) return o;
            if (value is IConvertible && value.GetType().IsPrimitive) return System.Convert.ToDouble(value) != 0;
            return true;
        }
        public static float UnboxSingle(object value) { return System.Convert.ToSingle(value); }
        public static bool UnboxBoolean(object value) { return System.Convert.ToBoolean(value); }
        public static int UnboxInt32(object value) { return (int)System.Convert.ToDouble(value); }
        public static bool EqualityOperator(object a, object b)
        {
            if (a is IConvertible && b is IConvertible && a.GetType().IsPrimitive && b.GetType().IsPrimitive)
                return System.Convert.ToDouble(a) == System.Convert.ToDouble(b);
            return Equals(a, b);
        }
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return string.Concat(lhs, rhs);
            double a = System.Convert.ToDouble(lhs), b = System.Convert.ToDouble(rhs);
            double r;
            switch (operatorName)
            {
                case "op_Addition": r = a + b; break;
                case "op_Subtraction": r = a - b; break;
                case "op_Multiply": r = a * b; break;
                case "op_Division": r = a / b; break;
                // Only the four arithmetic operators are handled, and any other name throws,
                // unlike Boo's runtime, which also resolves modulus, comparisons and user-defined
                // operators.
                default: throw new MissingMethodException(operatorName);
            }
            bool integral = !(lhs is float || lhs is double || rhs is float || rhs is double);
            return integral ? (object)(int)r : (float)r;
        }
        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
        public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }
        public static object Coerce(object value, Type toType) { return Host.Convert(value, toType); }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name) { return Boo.Lang.Runtime.RuntimeServices.Get(target, name); }

        /// <summary>A method that returns IEnumerator on a MonoBehaviour is started as a coroutine, as UnityScript did.</summary>
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            MethodInfo m = null;
            for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && Fits(x.GetParameters(), args));
            if (m == null) throw new MissingMethodException(target.GetType().Name, name);
            ParameterInfo[] ps = m.GetParameters();
            object result = m.Invoke(target, args.Select((a, i) => Host.Convert(a, ps[i].ParameterType)).ToArray());
            if (result is IEnumerator e && target is MonoBehaviour b) return b.StartCoroutine(e);
            return result;
        }
        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                Type p = ps[i].ParameterType;
                object a = args[i];
                if (a != null && !p.IsInstanceOfType(a) && !(p.IsPrimitive && a.GetType().IsPrimitive)) return false;
            }
            return true;
        }
        public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }
        public static void Update(IEnumerator e, object newValue) { }
    }

    /// <summary>
    /// Only Add, RemoveAt, indexing, length and enumeration; the UnityScript Array also has Push,
    /// Pop, Clear and more.
    /// </summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();
        public int length { get { return items.Count; } }
        public void Add(object value) { items.Add(value); }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(float value) { return (int)value; }
        public static int parseInt(double value) { return (int)value; }
        public static int parseInt(int value) { return value; }
        public static int parseInt(string value) { return int.TryParse(value, out int r) ? r : 0; }
    }
}
