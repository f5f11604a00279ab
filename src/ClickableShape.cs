/*
 * Base class for clickable items. click tests the point with the subclass's overlap and, on a hit,
 * notifies listeners with "click", the item and the location.
 */
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
	abstract class ClickableShape: Listenable
	{
		public abstract bool overlap (int x, int y);
		public virtual bool click (Vector2 loc)
		{
			bool b = overlap ((int)loc.X, (int)loc.Y);
			if (b) {
				notifyListeners ("click", this, loc);
			}
			return b;
		}
	}
}
