// Stand-in for UnityScript's runtime library (UnityScript.Lang.Array): a growable list of objects.
using System.Collections.Generic;

namespace UnityScript.Lang {

public class Array {
	private readonly List<object> items = new List<object>();
	public int length { get { return items.Count; } }
	public object this[int index] { get { return items[index]; } set { items[index] = value; } }
	public void Push(object item) { items.Add(item); }
}
}
