// Stand-in for Unity's scene components, holding just their data: colliders and collisions,
// rigidbodies, cameras, renderers, sound and canvas groups. Nothing is simulated or drawn.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// What the host hands to OnCollisionEnter.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A blank placeholder for a picture.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Channels and stream are ignored and the clip holds no samples: it keeps only its
            // name and its length, lengthSamples divided by frequency, so 44100 samples at 22050
            // give 2 seconds.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Playing prints the clip; a muted source plays unheard and prints nothing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }

        private void Print(string what, AudioClip played)
        {
            if (!mute)
            {
                Console.WriteLine("[sound] " + name + ": " + what + (played == null ? "" : " " + played.name) + (volume < 1 ? " at volume " + volume : ""));
            }
        }

        public void Play()
        {
            isPlaying = true;
            Print("play", clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Print("play", oneShot);
        }

        public void Pause()
        {
            isPlaying = false;
            Print("pause", clip);
        }

        public void UnPause()
        {
            isPlaying = true;
            Print("resume", clip);
        }

        public void Stop()
        {
            isPlaying = false;
            Print("stop", clip);
        }
    }
}
