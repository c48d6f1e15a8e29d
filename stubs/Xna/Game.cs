// Stand-in for XNA Framework 3.1: the game loop and its components.
// Run() makes an 800x600 device, initializes, then runs fixed 1/60 s frames (Update, then Draw)
// as fast as the machine goes, one input-script step at a time, until Exit() or the script ends.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public class GameTime
    {
        public TimeSpan TotalGameTime { get; private set; }
        public TimeSpan ElapsedGameTime { get; private set; }

        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }
    }

    public class GameWindow
    {
        public string Title { get; set; }
    }

    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// A repeated type overwrites the earlier service here, whereas XNA's container throws an
        /// ArgumentException.
        /// </summary>
        public void AddService(Type type, object provider) { services[type] = provider; }
        public object GetService(Type type) { object s; services.TryGetValue(type, out s); return s; }
    }

    public class GameComponent : IDisposable
    {
        public Game Game { get; private set; }
        public bool Enabled { get; set; }

        public GameComponent(Game game) { Game = game; Enabled = true; }

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
        public void Dispose() { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public int DrawOrder { get; set; }
        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }

        public DrawableGameComponent(Game game) : base(game) { }

        public override void Initialize() { LoadContent(); }
        protected virtual void LoadContent() { }
        public virtual void Draw(GameTime gameTime) { }
    }

    public class GameComponentCollection : List<GameComponent>
    {
        readonly Game game;

        internal GameComponentCollection(Game game) { this.game = game; }

        /// <summary>A component added after the game has initialized is initialized at once.</summary>
        public new void Add(GameComponent component)
        {
            base.Add(component);
            if (game.initialized)
                component.Initialize();
        }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDevice GraphicsDevice { get; private set; }

        public GraphicsDeviceManager(Game game) { game.graphicsManager = this; }

        internal void CreateDevice() { GraphicsDevice = new GraphicsDevice(800, 600); }
        /// <summary>
        /// Does nothing here, where XNA applies pending graphics settings; the device made by
        /// CreateDevice is always 800x600.
        /// </summary>
        public void ApplyChanges() { }
    }

    public class Game : IDisposable
    {
        static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        internal GraphicsDeviceManager graphicsManager;
        internal bool initialized;
        bool exitRequested;

        public GameComponentCollection Components { get; private set; }
        public GameServiceContainer Services { get; private set; }
        public ContentManager Content { get; set; }
        public GameWindow Window { get; private set; }
        public GraphicsDevice GraphicsDevice { get { return graphicsManager.GraphicsDevice; } }

        public Game()
        {
            Components = new GameComponentCollection(this);
            Services = new GameServiceContainer();
            Content = new ContentManager(Services);
            Window = new GameWindow();
        }

        public void Run()
        {
            InputScript.Begin(Console.In);
            SpriteBatch.BeginRun();
            Gamer.SignInDefaultProfile();
            graphicsManager.CreateDevice();
            Initialize();
            TimeSpan total = TimeSpan.Zero;
            for (int frame = 1; !exitRequested && InputScript.NextFrame(); frame++)
            {
                total += Step;
                GameTime gameTime = new GameTime(total, Step);
                Update(gameTime);
                Draw(gameTime);
                SpriteBatch.EndFrame(frame);
            }
            UnloadContent();
        }

        public void Exit() { exitRequested = true; }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in Components.ToArray())
                component.Initialize();
            initialized = true;
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            // Enabled components update in the order they were added; XNA sorts them by
            // UpdateOrder, which this stub lacks.
            foreach (GameComponent component in Components.ToArray())
                if (component.Enabled)
                    component.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            // Every drawable component is drawn, since the stub has no Visible flag, while XNA
            // skips components whose Visible is false.
            foreach (DrawableGameComponent component in Components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder))
                component.Draw(gameTime);
        }

        public void Dispose() { }
    }
}

// The game names these namespaces and uses none of their types; a namespace exists in the
// assembly only while it holds a type, so each holds an empty internal one.
namespace Microsoft.Xna.Framework.Net { static class Namespace { } }
namespace Microsoft.Xna.Framework.Media { static class Namespace { } }
namespace Microsoft.Xna.Framework.Input.Touch { static class Namespace { } }
