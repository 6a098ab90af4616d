// Plain stand-ins for Unity's audio, particle, sprite and 2D physics components. Engine finds the
// overlaps of Collider2D boxes and sends the collision messages.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    // The speaker: playing prints the clip's name.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine("sound: " + clip.name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Behaviour
    {
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D
    {
        public Vector3 point, normal;
    }
}
