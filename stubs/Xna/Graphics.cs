// Stand-in for XNA Framework 3.1 graphics. The renderer is not rebuilt: the device, buffers,
// effects and models keep what they are given and draw nothing. The screen is text: each frame
// the strings given to SpriteBatch.DrawString are collected, and when they differ from the last
// ones printed, "frame N: text | text | ..." goes to standard output.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum CullMode { None, CullClockwiseFace, CullCounterClockwiseFace }
    public enum ClearOptions { Target = 1, DepthBuffer = 2 }
    public enum TextureAddressMode { Wrap, Clamp }
    public enum BufferUsage { None, WriteOnly }
    public enum PrimitiveType { PointList, TriangleList }
    public enum VertexElementFormat { Single, Vector2, Vector3, Color }
    public enum VertexElementMethod { Default }
    public enum VertexElementUsage { Position, Normal, Color, TextureCoordinate, PointSize }
    public enum SpriteBlendMode { None, AlphaBlend, Additive }
    public enum SpriteEffects { None, FlipHorizontally }

    public struct Viewport
    {
        public int X, Y, Width, Height;
    }

    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public bool AlphaTestEnable { get; set; }
        public int ReferenceAlpha { get; set; }
        public CullMode CullMode { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
        public bool PointSpriteEnable { get; set; }
    }

    public class SamplerState
    {
        public TextureAddressMode AddressU { get; set; }
        public TextureAddressMode AddressV { get; set; }
    }

    public class VertexStream
    {
        public VertexBuffer Source { get; private set; }

        /// <summary>
        /// Only the buffer is kept. The offset and stride are dropped, whereas XNA binds the stream
        /// with both.
        /// </summary>
        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride) { Source = vertexBuffer; }
    }

    public class GraphicsDevice
    {
        public RenderState RenderState { get; private set; }
        public SamplerState[] SamplerStates { get; private set; }
        public VertexStream[] Vertices { get; private set; }
        public IndexBuffer Indices { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public Viewport Viewport { get; set; }

        internal GraphicsDevice(int width, int height)
        {
            RenderState = new RenderState();
            // There is one sampler and one vertex stream, so any index above zero throws here.
            // XNA's device has several of each.
            SamplerStates = new[] { new SamplerState() };
            Vertices = new[] { new VertexStream() };
            Viewport = new Viewport { Width = width, Height = height };
        }

        /// <summary>
        /// Clearing and drawing do nothing here, unlike XNA, which renders to the back buffer.
        /// </summary>
        public void Clear(ClearOptions options, Color color, float depth, int stencil) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) { }
    }

    public class Texture2D : IDisposable
    {
        readonly Color[] pixels;

        public int Width { get; private set; }
        public int Height { get; private set; }

        internal Texture2D(int width, int height, Color[] pixels)
        {
            Width = width;
            Height = height;
            this.pixels = pixels;
        }

        public void GetData<T>(T[] data) where T : struct { Array.Copy(pixels, data, Math.Min(pixels.Length, data.Length)); }
        public void Dispose() { }
    }

    public class VertexBuffer
    {
        public int SizeInBytes { get; private set; }

        /// <summary>
        /// The size given here is ignored. SizeInBytes stays zero until SetData and then counts the
        /// data passed, whereas XNA reports the size the buffer was created with.
        /// </summary>
        public VertexBuffer(GraphicsDevice device, int sizeInBytes, BufferUsage usage) { }

        public void SetData<T>(T[] data) where T : struct { SizeInBytes = data.Length * Unsafe.SizeOf<T>(); }
    }

    public class IndexBuffer
    {
        public int SizeInBytes { get; private set; }

        /// <summary>
        /// As with vertex buffers, indexType and elementCount are ignored, and SizeInBytes comes
        /// from the last SetData, unlike XNA.
        /// </summary>
        public IndexBuffer(GraphicsDevice device, Type indexType, int elementCount, BufferUsage usage) { }

        public void SetData<T>(T[] data) where T : struct { SizeInBytes = data.Length * Unsafe.SizeOf<T>(); }
    }

    public struct VertexElement
    {
        public short Stream, Offset;
        public VertexElementFormat Format;
        public VertexElementMethod Method;
        public VertexElementUsage Usage;
        public byte UsageIndex;

        public VertexElement(short stream, short offset, VertexElementFormat format, VertexElementMethod method, VertexElementUsage usage, byte usageIndex)
        {
            Stream = stream; Offset = offset; Format = format; Method = method; Usage = usage; UsageIndex = usageIndex;
        }
    }

    public class VertexDeclaration
    {
        public VertexElement[] Elements { get; private set; }

        public VertexDeclaration(GraphicsDevice device, VertexElement[] elements) { Elements = elements; }
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public const int SizeInBytes = 32;

        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };
    }

    public class EffectParameter
    {
        public object Value { get; private set; }

        public void SetValue(bool value) { Value = value; }
        public void SetValue(float value) { Value = value; }
        public void SetValue(Vector3 value) { Value = value; }
        public void SetValue(Matrix value) { Value = value; }
        public void SetValue(Texture2D value) { Value = value; }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectTechnique
    {
        public string Name { get; private set; }
        public EffectPass[] Passes { get; private set; }

        internal EffectTechnique(string name) { Name = name; Passes = new[] { new EffectPass() }; }
    }

    /// <summary>Techniques and parameters are kept by name as the caller asks for them.</summary>
    public class NamedCollection<T>
    {
        readonly Dictionary<string, T> items = new Dictionary<string, T>();
        readonly Func<string, T> create;

        internal NamedCollection(Func<string, T> create) { this.create = create; }

        /// <summary>
        /// A name not seen before creates a new technique or parameter, so a lookup never gives
        /// null. XNA gives null for a name the effect does not define.
        /// </summary>
        public T this[string name]
        {
            get
            {
                T item;
                if (!items.TryGetValue(name, out item))
                    items[name] = item = create(name);
                return item;
            }
        }
    }

    public class Effect : IDisposable
    {
        public NamedCollection<EffectTechnique> Techniques { get; private set; }
        public NamedCollection<EffectParameter> Parameters { get; private set; }
        public EffectTechnique CurrentTechnique { get; set; }

        internal Effect()
        {
            Techniques = new NamedCollection<EffectTechnique>(name => new EffectTechnique(name));
            Parameters = new NamedCollection<EffectParameter>(name => new EffectParameter());
        }

        public void Begin() { }
        public void End() { }
        public void CommitChanges() { }
        public void Dispose() { }
    }

    public class DirectionalLight
    {
        public bool Enabled { get; set; }
        public Vector3 Direction { get; set; }
        public Vector3 DiffuseColor { get; set; }
    }

    public class BasicEffect : Effect
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 AmbientLightColor { get; set; }
        public DirectionalLight DirectionalLight0 { get; private set; }
        public bool FogEnabled { get; set; }
        public Vector3 FogColor { get; set; }
        public float FogStart { get; set; }
        public float FogEnd { get; set; }

        internal BasicEffect() { DirectionalLight0 = new DirectionalLight(); }

        /// <summary>
        /// The lights are left unchanged, unlike XNA, which turns on lighting with three default
        /// directional lights.
        /// </summary>
        public void EnableDefaultLighting() { }
    }

    public class ModelBone
    {
        public int Index { get; internal set; }
    }

    public class ModelMesh
    {
        public ModelBone ParentBone { get; internal set; }
        public List<Effect> Effects { get; private set; }

        internal ModelMesh() { Effects = new List<Effect>(); }

        public void Draw() { }
    }

    /// <summary>A loaded model is a placeholder: one bone and no meshes.</summary>
    public class Model
    {
        public List<ModelBone> Bones { get; private set; }
        public List<ModelMesh> Meshes { get; private set; }

        internal Model()
        {
            Bones = new List<ModelBone> { new ModelBone() };
            Meshes = new List<ModelMesh>();
        }

        /// <summary>
        /// Identity is written for each bone, instead of composing the bone transforms as XNA does.
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destination)
        {
            for (int i = 0; i < Bones.Count; i++)
                destination[i] = Matrix.Identity;
        }
    }

    public class SpriteFont
    {
        internal SpriteFont() { }
    }

    public class SpriteBatch
    {
        static List<string> frameText = new List<string>();
        static string lastPrinted = "";
        bool begun;

        public SpriteBatch(GraphicsDevice device) { }

        public void Begin() { Begin(SpriteBlendMode.AlphaBlend); }
        public void Begin(SpriteBlendMode blendMode)
        {
            if (begun)
                throw new InvalidOperationException("Begin cannot be called again until End has been called.");
            begun = true;
        }
        public void End()
        {
            CheckBegun();
            begun = false;
        }

        public void Draw(Texture2D texture, Vector2 position, Color color) { CheckBegun(); }
        public void Draw(Texture2D texture, Rectangle destination, Color color) { CheckBegun(); }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? source, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { CheckBegun(); }

        public void DrawString(SpriteFont font, string text, Vector2 position, Color color)
        {
            CheckBegun();
            // Null or empty text is skipped, whereas XNA throws on null text.
            if (!string.IsNullOrEmpty(text))
                frameText.Add(text);
        }
        public void DrawString(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawString(font, text, position, color);
        }

        void CheckBegun()
        {
            if (!begun)
                throw new InvalidOperationException("Begin must be called before this.");
        }

        /// <summary>Prints the frame's text when it differs from the last printed, then starts a new frame.</summary>
        internal static void EndFrame(int frame)
        {
            string text = string.Join(" | ", frameText);
            if (text != lastPrinted)
                Console.WriteLine("frame " + frame + ": " + text);
            lastPrinted = text;
            frameText = new List<string>();
        }

        internal static void BeginRun() { frameText = new List<string>(); lastPrinted = ""; }
    }
}
