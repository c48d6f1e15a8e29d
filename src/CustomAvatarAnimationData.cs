using System;
using System.Collections.Generic;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// The content type of a rider clip: its name, its length and its keyframes in time order.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        public string Name { get; private set; }
        public TimeSpan Length { get; private set; }
        public List<Keyframe> Keyframes { get; private set; }

        // For the content loader.
        private CustomAvatarAnimationData()
        {
            Name = "";
            Keyframes = new List<Keyframe>();
        }
    }
}
