using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WorldOfWar
{
    /// <summary>
    /// Callback used by buttons and the game timer to report events to a listener.
    /// </summary>
    interface ActionListener
    {
        //origin the object, which sent the action
        //value can be a optional object to be send with the origin object
        void actionPerformed(String action, Object origin, Object value);
    }
}
