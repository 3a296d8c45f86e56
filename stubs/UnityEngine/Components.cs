// Plain stand-in of Unity's engine components and assets (Rigidbody, renderers, Material, ParticleSystem, TextMesh, CanvasGroup, Gradient, audio), for running the game's scripts without Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        static Vector3 Change(Vector3 v, float mass, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return v * Time.deltaTime / mass;
                case ForceMode.Acceleration: return v * Time.deltaTime;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        /// <summary>
        /// Forces change velocity at once here, and Force mode scales by Time.deltaTime; Unity
        /// applies added forces in its next physics step, using the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, mass, mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, mass, mode); }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material m_Material;
        public string sortingLayerName = "Default";

        public Material material
        {
            // Unity's material getter copies the renderer's shared material; this stub has none to
            // copy and makes a plain white Material named after the GameObject.
            get { return m_Material ?? (m_Material = new Material { name = name }); }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }

        public int GetPositions(Vector3[] destination)
        {
            int n = Math.Min(destination.Length, positions.Length);
            Array.Copy(positions, destination, n);
            return n;
        }

        public void SetPositions(Vector3[] source)
        {
            positions = (Vector3[])source.Clone();
        }
    }

    public class ParticleSystem : Component
    {
        MeshRenderer shapeMeshRenderer;

        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Emit only adds to particleCount, which nothing lowers, while in Unity particles expire
        /// after their lifetime.
        /// </summary>
        public void Emit(int count) { particleCount += count; }

        public ShapeModule shape { get { return new ShapeModule(this); } }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }

            public MeshRenderer meshRenderer
            {
                get { return system.shapeMeshRenderer; }
                set { system.shapeMeshRenderer = value; }
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys.OrderBy(k => k.time).ToArray();
            this.alphaKeys = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        static float Sample(float[] times, float[] values, float t)
        {
            int n = Array.FindIndex(times, k => k >= t);
            if (n == 0) return values[0];
            if (n < 0) return values[values.Length - 1];
            return Mathf.Lerp(values[n - 1], values[n], (t - times[n - 1]) / (times[n] - times[n - 1]));
        }

        public Color Evaluate(float time)
        {
            float[] ct = colorKeys.Select(k => k.time).ToArray();
            return new Color(
                Sample(ct, colorKeys.Select(k => k.color.r).ToArray(), time),
                Sample(ct, colorKeys.Select(k => k.color.g).ToArray(), time),
                Sample(ct, colorKeys.Select(k => k.color.b).ToArray(), time),
                Sample(alphaKeys.Select(k => k.time).ToArray(), alphaKeys.Select(k => k.alpha).ToArray(), time));
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Plays nothing and stores the clip in clip, which Unity's PlayOneShot leaves unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { this.clip = clip; }
    }
}
