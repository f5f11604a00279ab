/*
 * Observer base class. It keeps a list of ActionListener objects and lets subclasses broadcast an
 * action name, a source and a value to each of them.
 */
namespace WorldOfWar
{
	class Listenable
	{
		protected System.Collections.Generic.IList<ActionListener> listeners = new System.Collections.Generic.List<ActionListener> ();
		public bool containsActionListener(ActionListener listener) { return listeners.Contains (listener); }
		public void addActionListener(ActionListener listener)		{ listeners.Add (listener); }
		public void removeActionListener(ActionListener listener)	{ listeners.Remove (listener); }
		public void removeAllActionListener()						{ listeners.Clear (); }

		/// <summary>
		/// Null entries are skipped during the loop and removed afterwards, because removing while
		/// iterating would throw. Only the first null is removed per call. If a listener changes
		/// the list mid-loop, the resulting InvalidOperationException silently ends the broadcast.
		/// </summary>
		protected virtual void notifyListeners(string action, object obj, object value) 
		{
			try {
				bool removeNull = false;
				foreach (ActionListener l in listeners) {
					if(l == null) {
						removeNull = true;
					} else {
						l.actionPerformed (action, obj, value);
					}
				}
				if (removeNull) {
					listeners.Remove (null);
				}
			} catch (System.InvalidOperationException) {}
		}
	}
}
