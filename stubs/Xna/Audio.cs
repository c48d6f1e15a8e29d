// Stand-in for XNA Framework 3.1 audio: there is no sound device, so sounds are silent.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect : IDisposable
    {
        internal SoundEffect() { }

        public SoundEffectInstance CreateInstance() { return new SoundEffectInstance(); }
        public void Dispose() { }
    }

    public class SoundEffectInstance : IDisposable
    {
        public float Volume { get; set; }
        public bool IsLooped { get; set; }

        internal SoundEffectInstance() { Volume = 1; }

        public void Play() { }
        public void Stop() { }
        public void Dispose() { }
    }
}
