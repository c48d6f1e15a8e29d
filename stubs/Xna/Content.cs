// Stand-in for XNA Framework 3.1 content loading. Load<T>(name) finds "name.*" in RootDirectory,
// taken relative to the program's folder. Textures are decoded from PNG with StbImageSharp;
// sounds, fonts, effects and models are placeholders; any other type is created blank through
// its parameterless constructor.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using StbImageSharp;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public string RootDirectory { get; set; }

        public ContentManager(IServiceProvider serviceProvider) { RootDirectory = ""; }

        public T Load<T>(string assetName)
        {
            object asset;
            if (loaded.TryGetValue(assetName, out asset))
                return (T)asset;

            string folder = Path.Combine(AppContext.BaseDirectory, RootDirectory);
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, assetName + ".*") : new string[0];
            if (files.Length == 0)
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");

            // XNA reads assets compiled to .xnb files; this stub instead decodes the first file
            // matching name.* directly as an image.
            if (typeof(T) == typeof(Texture2D))
            {
                using (FileStream stream = File.OpenRead(files[0]))
                {
                    ImageResult image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
                    Color[] pixels = new Color[image.Width * image.Height];
                    for (int i = 0; i < pixels.Length; i++)
                    {
                        pixels[i].R = image.Data[i * 4];
                        pixels[i].G = image.Data[i * 4 + 1];
                        pixels[i].B = image.Data[i * 4 + 2];
                        pixels[i].A = image.Data[i * 4 + 3];
                    }
                    asset = new Texture2D(image.Width, image.Height, pixels);
                }
            }
            else if (typeof(T) == typeof(SoundEffect))
                asset = new SoundEffect();
            else if (typeof(T) == typeof(SpriteFont))
                asset = new SpriteFont();
            else if (typeof(T) == typeof(Effect))
                asset = new Effect();
            else if (typeof(T) == typeof(Model))
                asset = new Model();
            else
                asset = Activator.CreateInstance(typeof(T), true);

            loaded[assetName] = asset;
            return (T)asset;
        }
    }
}
