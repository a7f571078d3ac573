// Stand-in for the UnityScript runtime library (UnityScript.Lang): Array, UnityBuiltins, UnityRuntimeServices.
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	// UnityScript's dynamic Array: a growable list of objects.
	public class Array : CollectionBase
	{
		public Array() { }
		public Array(params object[] items) { foreach (object o in items) InnerList.Add(o); }
		public object this[int index] { get => InnerList[index]; set => InnerList[index] = value; }
		public int length { get => InnerList.Count; }
		public void Add(object value) => InnerList.Add(value);
		public int Push(object value) { InnerList.Add(value); return InnerList.Count; }
		public object Pop() { object o = InnerList[InnerList.Count - 1]; InnerList.RemoveAt(InnerList.Count - 1); return o; }
		/// <summary>
		/// This stub ignores the type argument and always returns an object[] copy of the items,
		/// unlike UnityScript, whose ToBuiltin builds an array of the given element type.
		/// </summary>
		public object[] ToBuiltin(System.Type type) { object[] a = new object[InnerList.Count]; InnerList.CopyTo(a, 0); return a; }
		public override string ToString() { string[] s = new string[InnerList.Count]; for (int i = 0; i < s.Length; i++) s[i] = "" + InnerList[i]; return string.Join(",", s); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		public static int parseInt(int value) => value;
		public static int parseInt(float value) => (int)value;
		public static float parseFloat(string value) => float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		public static float parseFloat(float value) => value;
		public static float parseFloat(int value) => value;
	}

	public static class UnityRuntimeServices
	{
		// Enumerates lists by index so that Update can write a changed value-type element back.
		sealed class ListEnumerator : IEnumerator
		{
			readonly IList list; int index = -1;
			public ListEnumerator(IList l) { list = l; }
			public object Current => list[index];
			public bool MoveNext() => ++index < list.Count;
			public void Reset() => index = -1;
			public void Set(object value)
			{
				if (index < 0 || index >= list.Count || list.IsReadOnly) return;
				object old = list[index];
				if (old != null && old.GetType().IsValueType && !old.Equals(value)) list[index] = value;
			}
		}

		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			if (obj is IEnumerator e) return e;
			if (obj is IList l) return new ListEnumerator(l);
			if (obj is IEnumerable en) return en.GetEnumerator();
			return new object[] { obj }.GetEnumerator();
		}

		public static void Update(IEnumerator e, object newValue)
		{
			if (e is ListEnumerator le) le.Set(newValue);
		}
	}
}
