// Stand-in for the Unity engine (Unity itself is not here): the built-in components, assets and
// yield instructions the game's scripts use, plain: nothing is drawn, simulated or heard.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        /// <summary>
        /// A simple perspective projection, looking down +z; the camera's rotation is left out.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360) / (pixelHeight / 2f);
            return transform.position + new Vector3((p.x - pixelWidth / 2f) * k, (p.y - pixelHeight / 2f) * k, p.z);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 force;

        public void AddForce(Vector3 f)
        {
            force += f;
        }
    }

    public class Collider : Component
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;

        public Material[] materials
        {
            get { return new[] { material }; }
            set { material = value[0]; }
        }
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        /// <summary>
        /// Reads the size from a PNG file's header.
        /// </summary>
        internal Texture2D(byte[] png, string name)
        {
            this.name = name;
            width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip audioClip)
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + audioClip.name);
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal int frame;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForFixedUpdate : YieldInstruction
    {
    }
}
