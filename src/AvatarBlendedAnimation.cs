using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Plays the rider's clips one after another, blending from the pose being shown to a new
    /// clip over a short fixed time, so a change of clip does not snap.
    /// </summary>
    public class AvatarBlendedAnimation
    {
        // seconds a change of clip takes
        const float BlendTime = 0.25f;

        CustomAvatarAnimationPlayer currentClip;
        Matrix[] blendFrom = new Matrix[CustomAvatarAnimationPlayer.BoneCount];
        Matrix[] boneTransforms = new Matrix[CustomAvatarAnimationPlayer.BoneCount];
        float blendPosition = BlendTime;

        public AvatarBlendedAnimation(CustomAvatarAnimationPlayer firstClip)
        {
            currentClip = firstClip;
            currentClip.BoneTransforms.CopyTo(boneTransforms, 0);
        }

        /// <summary>
        /// The blended pose, for AvatarRenderer.Draw.
        /// </summary>
        public IList<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        /// <summary>
        /// Starts clip from its beginning and blends to it from the pose being shown.
        /// </summary>
        public void Play(CustomAvatarAnimationPlayer clip)
        {
            boneTransforms.CopyTo(blendFrom, 0);
            currentClip = clip;
            currentClip.Reset();
            blendPosition = 0;
        }

        public void Update(TimeSpan elapsed, bool loop)
        {
            currentClip.Update(elapsed, loop);
            blendPosition = Math.Min(blendPosition + (float)elapsed.TotalSeconds, BlendTime);

            for (int i = 0; i < boneTransforms.Length; i++)
            {
                boneTransforms[i] = Matrix.Lerp(blendFrom[i], currentClip.BoneTransforms[i], blendPosition / BlendTime);
            }
        }
    }
}
