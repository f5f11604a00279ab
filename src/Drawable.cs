/*
 * Contract for objects that render themselves with sprite and primitive batches.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WorldOfWar
{
    interface Drawable
    {
        void draw(SpriteBatch s, PrimitiveBatch b);
    }
}
