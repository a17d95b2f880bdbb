// Stand-in for the DragonBones animation runtime. There is no skeleton data here: playing an
// animation makes a new state of fixed length (Host.ClipLength) that becomes lastAnimationState.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class WorldClock { }
    public class EventObject { }
    public class Armature { }

    public class AnimationState
    {
        public string name { get; internal set; }
        public int playTimes { get; internal set; }
        public float totalTime { get; internal set; } = Host.ClipLength;
    }

    public class Animation
    {
        /// <summary>Host side: the names played, in order.</summary>
        public readonly List<string> played = new List<string>();
        internal bool isPlaying { get; private set; }
        public AnimationState lastAnimationState { get; private set; }

        /// <summary>A null name replays the last animation.</summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            animationName = animationName ?? lastAnimationState?.name;
            if (animationName == null) return null;
            played.Add(animationName);
            isPlaying = true;
            return lastAnimationState = new AnimationState { name = animationName, playTimes = playTimes };
        }

        public void Stop(string animationName = null) => isPlaying = false;
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        [NonSerialized] public readonly Animation animation = new Animation();
        public float timeScale = 1;
        public int sortingOrder;
    }
}
