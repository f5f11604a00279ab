/*
 * List subclass that adds variadic and list-based Add and Remove overloads, plus a random pick
 * that uses the shared generator in Res.
 */
using System.Collections.Generic;
using System.Linq;


namespace WorldOfWar
{
	class EList<T>: List<T>
	{
		public EList (EList<T> l): base(l) { }
		public EList (): base()	{}
		public EList (params T[] arr)
		{
			foreach (T t in arr) {
				Add (t);
			}
		}

		public void Add (params T[] a)
		{
			foreach (T t in a) {
				base.Add (t);
			}
		}
		public void Add (List<T> a)
		{
			foreach (T t in a) {
				base.Add (t);
			}
		}
		/// <summary>
		/// Each object is cast to T. An element of another type throws InvalidCastException partway
		/// through, and the items before it stay added.
		/// </summary>
		public void Add (List<object> a)
		{
			foreach (object t in a) {
				base.Add ((T)t);
			}
		}

		public void Remove (params T[] a)
		{
			foreach (T t in a) {
				base.Remove (t);
			}
		}
		public void Remove (List<T> a)
		{
			foreach (T t in a) {
				base.Remove (t);
			}
		}
		public void Remove (List<object> a)
		{
			foreach (object t in a) {
				base.Remove ((T)t);
			}
		}

		/// <summary>
		/// Returns default(T) on an empty list. Otherwise Res.random.Next(Count) yields an index
		/// from 0 to Count-1.
		/// </summary>
		public T randomElement()
		{
			if (this.Count () == 0) {
				return default(T);
			} else {
				return this.ElementAt (Res.random.Next(this.Count()));
			}
		}
	}
}
