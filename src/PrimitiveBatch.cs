using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WorldOfWar
{
    /// <summary>
    /// Draws lines and filled boxes in screen pixels of the back buffer, origin top left, blended
    /// like SpriteBatch. Shapes added after Begin are drawn by End.
    /// </summary>
    class PrimitiveBatch
    {
        GraphicsDevice device;
        BasicEffect effect;
        PrimitiveType type;
        List<VertexPositionColor> vertices = new List<VertexPositionColor>();

        public PrimitiveBatch(GraphicsDevice device)
        {
            this.device = device;
            effect = new BasicEffect(device);
            effect.VertexColorEnabled = true;
        }

        /// <summary>
        /// LineList takes AddLine and AddRectangleUnfilled, TriangleList the filled boxes.
        /// </summary>
        public void Begin(PrimitiveType type)
        {
            this.type = type;
            vertices.Clear();
        }

        public void End()
        {
            int verticesPerPrimitive = type == PrimitiveType.LineList ? 2 : 3;
            if (vertices.Count < verticesPerPrimitive)
                return;

            Viewport v = device.Viewport;
            effect.Projection = Matrix.CreateOrthographicOffCenter(0, v.Width, v.Height, 0, 0, 1);
            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.None;
            device.RasterizerState = RasterizerState.CullNone;
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserPrimitives(type, vertices.ToArray(), 0, vertices.Count / verticesPerPrimitive);
        }

        public void AddLine(int x1, int y1, int x2, int y2, Color color)
        {
            // Pixel centres, so a 1 px line covers the pixels it names.
            addVertex(x1 + 0.5f, y1 + 0.5f, color);
            addVertex(x2 + 0.5f, y2 + 0.5f, color);
        }

        public void AddRectangle(int x, int y, int width, int height, Color color)
        {
            addVertex(x, y, color);
            addVertex(x + width, y, color);
            addVertex(x, y + height, color);
            addVertex(x + width, y, color);
            addVertex(x + width, y + height, color);
            addVertex(x, y + height, color);
        }

        public void AddRectangleUnfilled(int x, int y, int width, int height, Color color)
        {
            AddLine(x, y, x + width, y, color);
            AddLine(x + width, y, x + width, y + height, color);
            AddLine(x + width, y + height, x, y + height, color);
            AddLine(x, y + height, x, y, color);
        }

        /// <summary>
        /// The box behind a Button: a filled box.
        /// </summary>
        public void AddRectangleSpecial(int x, int y, int width, int height, Color color)
        {
            AddRectangle(x, y, width, height, color);
        }

        private void addVertex(float x, float y, Color color)
        {
            vertices.Add(new VertexPositionColor(new Vector3(x, y, 0), color));
        }
    }
}
