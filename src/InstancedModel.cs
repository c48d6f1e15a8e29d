using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sledder
{
    /// <summary>
    /// The content type of the instanced tree: one model drawn once for every instance transform.
    /// </summary>
    public class InstancedModel
    {
        // One drawable piece of the model: its buffers and the effect it draws with.
        struct ModelPart
        {
            public Effect Effect;
            public VertexBuffer Vertices;
            public IndexBuffer Indices;
            public VertexDeclaration Declaration;
            public int VertexStride;
            public int VertexCount;
            public int TriangleCount;
        }

        List<ModelPart> parts = new List<ModelPart>();
        GraphicsDevice device;
        InstancingTechnique technique;

        // For the content loader.
        private InstancedModel()
        { }

        public void Initialize(GraphicsDevice device)
        {
            this.device = device;

            // VFetchInstancing is the Xbox's way; elsewhere each instance is drawn on its own.
            technique = InstancingTechnique.NoInstancing;
            foreach (ModelPart part in parts)
            {
                part.Effect.CurrentTechnique = part.Effect.Techniques[technique.ToString()];
            }
        }

        public void DrawInstances(Matrix[] instanceTransforms, Matrix view, Matrix projection, float ambientLight)
        {
            foreach (ModelPart part in parts)
            {
                part.Effect.Parameters["View"].SetValue(view);
                part.Effect.Parameters["Projection"].SetValue(projection);
                part.Effect.Parameters["AmbientLight"].SetValue(ambientLight);

                device.VertexDeclaration = part.Declaration;
                device.Vertices[0].SetSource(part.Vertices, 0, part.VertexStride);
                device.Indices = part.Indices;

                part.Effect.Begin();
                foreach (EffectPass pass in part.Effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    foreach (Matrix transform in instanceTransforms)
                    {
                        part.Effect.Parameters["World"].SetValue(transform);
                        part.Effect.CommitChanges();
                        device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, part.VertexCount, 0, part.TriangleCount);
                    }
                    pass.End();
                }
                part.Effect.End();
            }
        }
    }
}
