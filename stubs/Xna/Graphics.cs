// Stand-in for the XNA Framework 3.1 (graphics): nothing is rendered. What each frame draws is
// traced instead: the asset names of the textures that SpriteBatch draws or a drawn ModelMesh's
// BasicEffect holds, and the strings that SpriteBatch draws, in draw order.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum RenderTargetUsage { DiscardContents, PreserveContents }
    public enum MultiSampleType { None, FourSamples }
    public enum SurfaceFormat { Color }
    public enum Blend { One, SourceColor, InverseSourceColor, SourceAlpha, InverseSourceAlpha }
    public enum SpriteBlendMode { None, AlphaBlend }
    public enum SpriteSortMode { Deferred }
    public enum SaveStateMode { None, SaveState }
    public enum SpriteEffects { None }

    /// <summary>
    /// The screen's record. A frame's line is printed when it differs from the last one printed;
    /// sounds, music and the Guide print lines of their own.
    /// </summary>
    internal static class ScreenTrace
    {
        private static List<string> frame = new List<string>();
        private static string printed;

        /// <summary>
        /// The items of the last frame drawn, runs of one name written once with their count.
        /// </summary>
        internal static string LastFrame { get; private set; }

        internal static void BeginFrame() { frame.Clear(); }

        internal static void Drew(string item) { frame.Add(item); }

        internal static void EndFrame()
        {
            StringBuilder line = new StringBuilder();
            for (int i = 0; i < frame.Count; )
            {
                int run = 1;
                while (i + run < frame.Count && frame[i + run] == frame[i])
                {
                    run++;
                }
                line.Append(line.Length > 0 ? " " : "").Append(frame[i]).Append(run > 1 ? " x" + run : "");
                i += run;
            }
            LastFrame = line.ToString();
            if (LastFrame != printed)
            {
                printed = LastFrame;
                Say("screen: " + LastFrame);
            }
        }

        internal static void Say(string line) { Console.WriteLine(line); }
    }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
    }

    public class PresentationParameters
    {
        public PresentationParameters() { BackBufferFormat = SurfaceFormat.Color; }
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
        public RenderTargetUsage RenderTargetUsage { get; set; }
    }

    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public bool DepthBufferEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
    }

    public class SamplerState
    {
        public float MipMapLevelOfDetailBias { get; set; }
    }

    public class SamplerStateCollection
    {
        private SamplerState[] states = { new SamplerState(), new SamplerState(), new SamplerState(), new SamplerState() };
        public SamplerState this[int index] { get { return states[index]; } }
    }

    public struct Viewport
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public float MinDepth;
        public float MaxDepth;

        /// <summary>
        /// From world space to the viewport's pixels, with depth between MinDepth and MaxDepth.
        /// </summary>
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            System.Numerics.Vector4 v = System.Numerics.Vector4.Transform(
                new System.Numerics.Vector4(source.N, 1f), (world * view * projection).M);
            return new Vector3((v.X / v.W + 1f) * 0.5f * Width + X,
                (1f - v.Y / v.W) * 0.5f * Height + Y,
                v.Z / v.W * (MaxDepth - MinDepth) + MinDepth);
        }
    }

    public class GraphicsDevice
    {
        private RenderTarget[] renderTargets = new RenderTarget[4];

        internal GraphicsDevice(PresentationParameters parameters)
        {
            PresentationParameters = parameters;
            RenderState = new RenderState();
            SamplerStates = new SamplerStateCollection();
            Viewport = new Viewport { Width = parameters.BackBufferWidth, Height = parameters.BackBufferHeight, MaxDepth = 1f };
        }

        public PresentationParameters PresentationParameters { get; private set; }
        public RenderState RenderState { get; private set; }
        public SamplerStateCollection SamplerStates { get; private set; }
        public Viewport Viewport { get; set; }
        public Rectangle ScissorRectangle { get; set; }

        /// <summary>
        /// Clear does nothing in this stub; in XNA it fills the current render target with the
        /// colour.
        /// </summary>
        public void Clear(Color color) { }

        /// <summary>
        /// The destination is left unchanged in this stub; XNA copies the back buffer's contents
        /// into it.
        /// </summary>
        public void ResolveBackBuffer(ResolveTexture2D destination) { }

        public RenderTarget GetRenderTarget(int index) { return renderTargets[index]; }

        public void SetRenderTarget(int index, RenderTarget2D renderTarget) { renderTargets[index] = renderTarget; }
    }

    /// <summary>
    /// A blank placeholder of a fixed size; Name is its asset name, null for textures made at run time.
    /// </summary>
    public class Texture2D
    {
        internal Texture2D(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }

        public string Name { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice device, int width, int height, int levels, SurfaceFormat format)
            : base(null, width, height) { }
    }

    public abstract class RenderTarget { }

    public class RenderTarget2D : RenderTarget
    {
        private Texture2D texture;

        public RenderTarget2D(GraphicsDevice device, int width, int height, int levels, SurfaceFormat format,
            MultiSampleType multiSampleType, int multiSampleQuality, RenderTargetUsage usage)
        {
            // This texture has no name, so drawing it leaves no trace in the frame's line; in XNA
            // the target's texture holds what was rendered into it.
            texture = new Texture2D(null, width, height);
        }

        public Texture2D GetTexture() { return texture; }
    }

    /// <summary>
    /// Fixed metrics: every character is CharWidth wide and every line LineSpacing high.
    /// </summary>
    public class SpriteFont
    {
        internal const int CharWidth = 10;
        internal const int LineSpacing = 20;

        internal SpriteFont() { }

        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            int width = 0;
            foreach (string line in lines)
            {
                // For "ab\ncde" the widest line has 3 characters and there are 2 lines, giving 30
                // by 40; XNA measures from each glyph's own width and spacing instead.
                width = Math.Max(width, line.Length * CharWidth);
            }
            return new Vector2(width, lines.Length * LineSpacing);
        }
    }

    public class SpriteBatch
    {
        private bool begun;

        public SpriteBatch(GraphicsDevice device) { }

        public void Begin(SpriteBlendMode blendMode)
        {
            Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        /// <summary>
        /// The blend, sort and save-state modes are ignored in this stub; only the pairing of Begin
        /// with End is checked, which XNA also enforces.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (begun)
            {
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            }
            begun = true;
        }

        public void End()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before End can be called.");
            }
            begun = false;
        }

        /// <summary>
        /// Every Draw overload in this stub ignores position, rectangles, colour, rotation and
        /// depth, and records only the texture's name.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Color color) { Record(texture); }

        public void Draw(Texture2D texture, Rectangle destination, Color color) { Record(texture); }

        public void Draw(Texture2D texture, Rectangle destination, Rectangle? source, Color color) { Record(texture); }

        public void Draw(Texture2D texture, Rectangle destination, Rectangle? source, Color color,
            float rotation, Vector2 origin, SpriteEffects effects, float layerDepth) { Record(texture); }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? source, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { Record(texture); }

        public void DrawString(SpriteFont font, string text, Vector2 position, Color color)
        {
            Check();
            ScreenTrace.Drew("\"" + text.Replace("\n", "\\n") + "\"");
        }

        private void Record(Texture2D texture)
        {
            Check();
            if (texture.Name != null)
            {
                ScreenTrace.Drew(texture.Name);
            }
        }

        private void Check()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before Draw can be called.");
            }
        }
    }

    public abstract class Effect { }

    public class BasicEffect : Effect
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Texture2D Texture { get; set; }
        public bool LightingEnabled { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public float Alpha { get; set; }

        /// <summary>
        /// In this stub only the flag is set; XNA's EnableDefaultLighting also sets up its standard
        /// directional lights.
        /// </summary>
        public void EnableDefaultLighting() { LightingEnabled = true; }
    }

    public class ModelBone
    {
        public int Index { get; internal set; }
    }

    public class ModelMesh
    {
        internal ModelMesh(ModelBone parentBone, Effect effect)
        {
            ParentBone = parentBone;
            Effects = new ReadOnlyCollection<Effect>(new Effect[] { effect });
        }

        public ModelBone ParentBone { get; private set; }
        public ReadOnlyCollection<Effect> Effects { get; private set; }
        public BoundingSphere BoundingSphere { get; internal set; }

        /// <summary>
        /// This stub draws no geometry and reads none of the effect's matrices, unlike XNA; it only
        /// records the name of each BasicEffect's texture.
        /// </summary>
        public void Draw()
        {
            foreach (Effect effect in Effects)
            {
                BasicEffect basic = effect as BasicEffect;
                if (basic != null && basic.Texture != null && basic.Texture.Name != null)
                {
                    ScreenTrace.Drew(basic.Texture.Name);
                }
            }
        }
    }

    /// <summary>
    /// A placeholder model: one bone and one mesh holding one BasicEffect.
    /// </summary>
    public class Model
    {
        internal Model()
        {
            ModelBone bone = new ModelBone();
            Bones = new ReadOnlyCollection<ModelBone>(new ModelBone[] { bone });
            Meshes = new ReadOnlyCollection<ModelMesh>(new ModelMesh[] { new ModelMesh(bone, new BasicEffect()) });
        }

        public ReadOnlyCollection<ModelBone> Bones { get; private set; }
        public ReadOnlyCollection<ModelMesh> Meshes { get; private set; }

        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < Bones.Count; i++)
            {
                // In this stub each bone gets the identity matrix; XNA combines each bone's
                // transform with those of its parents.
                destinationBoneTransforms[i] = Matrix.Identity;
            }
        }
    }
}
