// Stand-in of the Unity engine, not the engine: the components that the game's scripts use. No
// rendering, no physics, no audio output; what they were asked to play is kept for a reader.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 place;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>World position; the children move with it.</summary>
        public Vector3 position
        {
            get => place;
            set
            {
                foreach (var child in children) child.position += value - place;
                place = value;
            }
        }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - place);
    }

    /// <summary>Moves its object straight toward the destination it was given, at speed, each frame.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        public float acceleration;
        public float stoppingDistance;
        Vector3? target;

        public Vector3 destination
        {
            get => target ?? transform.position;
            set => target = value;
        }
        public float remainingDistance => target.HasValue ? Vector3.Distance(transform.position, target.Value) : 0;

        internal void Move(float deltaTime)
        {
            float left = remainingDistance - stoppingDistance;
            if (left > 0)
                transform.position = Vector3.MoveTowards(transform.position, target.Value, Math.Min(speed * deltaTime, left));
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetLayerWeight(int layerIndex, float weight) { }
    }

    /// <summary>The legacy animation component: the clips played, and the one playing now.</summary>
    public class Animation : Behaviour
    {
        public readonly List<string> played = new List<string>();
        public string playing;
        public void Play(string animation)
        {
            played.Add(animation);
            playing = animation;
        }
        public void Stop() => playing = null;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => played.Add(clip);
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color;
    }

    public class Rigidbody : Component
    {
        public bool detectCollisions = true;
    }

    public class Collider : Behaviour { }
}
