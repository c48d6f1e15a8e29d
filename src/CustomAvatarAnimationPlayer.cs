using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Plays one rider clip: it keeps the clip's position and applies the keyframes up to it to
    /// one transform for each of the avatar's bones.
    /// </summary>
    public class CustomAvatarAnimationPlayer
    {
        public const int BoneCount = 71;

        string name;
        TimeSpan length;
        List<Keyframe> keyframes;

        Matrix[] boneTransforms = new Matrix[BoneCount];
        TimeSpan position;
        // the first keyframe not yet applied
        int currentKeyframe;

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, List<Keyframe> keyframes)
        {
            this.name = name;
            this.length = length;
            this.keyframes = keyframes;
            Reset();
        }

        /// <summary>
        /// Identity for a bone no keyframe has set yet.
        /// </summary>
        public IList<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        /// <summary>
        /// Back to the start of the clip.
        /// </summary>
        public void Reset()
        {
            position = TimeSpan.Zero;
            currentKeyframe = 0;
            for (int i = 0; i < BoneCount; i++)
                boneTransforms[i] = Matrix.Identity;
            ApplyKeyframes();
        }

        public void Update(TimeSpan elapsed, bool loop)
        {
            // a clip of zero length stays at its start
            if (length <= TimeSpan.Zero)
                return;

            position += elapsed;
            if (position >= length)
            {
                if (loop)
                {
                    TimeSpan wrapped = TimeSpan.FromTicks(position.Ticks % length.Ticks);
                    Reset();
                    position = wrapped;
                }
                else
                {
                    position = length;
                }
            }
            ApplyKeyframes();
        }

        void ApplyKeyframes()
        {
            while (currentKeyframe < keyframes.Count && keyframes[currentKeyframe].Time <= position)
            {
                boneTransforms[keyframes[currentKeyframe].Bone] = keyframes[currentKeyframe].Transform;
                currentKeyframe++;
            }
        }
    }
}
