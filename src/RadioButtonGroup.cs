/*
 * Groups buttons so that clicking one selects it and deselects the previous choice. It stores the
 * value mapped to that button and notifies listeners with "value changed". Buttons join through
 * add, and value stays default(T) until the first click.
 */
using System.Collections.Generic;
using System;

namespace WorldOfWar
{
	class RadioButtonGroup<T>: Listenable, ActionListener
	{
		private Dictionary<Button, T> buttons;
		private T value1;
		private Button selectedButton;

		public RadioButtonGroup()
		{
			buttons = new Dictionary<Button, T> ();
		}

		public void add(Button b, T value)
		{
			// Dictionary.Add throws if the same button is added twice.
			buttons.Add (b, value);
			b.addActionListener (this);
		}

		public void actionPerformed (string message, Object obj, Object value)
		{
			// Compares the exact runtime type name, so subclasses of Button are ignored.
			if (obj.GetType().ToString().Equals("WorldOfWar.Button")) {
				Button b = (Button)obj;
				if (buttons.ContainsKey (b)) {
					value1 = buttons [b];
					if (selectedButton != null) {
						selectedButton.selected = false;
					}
					selectedButton = b;
					b.selected = true;
					notifyListeners("value changed", this, value1);
				}
			}
		}

		public T value
		{
			get {return value1;}
		}

		public IEnumerable<Button> getButtons()
		{
			return buttons.Keys;
		}
	}
}
