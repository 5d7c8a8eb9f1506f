// Stand-in for the Unity engine: sound, animation, cameras, colliders, renderers and assets, each of
// the plainest kind (a flag, a number, a name), with only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        // For the start: a blank clip with a name and a length.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true here until Stop is called, even after the clip's length has passed;
        /// in Unity it turns false when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = clip; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// No sound plays and no state changes here, unlike Unity, which plays the clip over
        /// whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AnimationState
    {
        public string name;
        public float length = 1f;
        public float speed = 1f;
        public float normalizedTime;
        public bool enabled;

        public static implicit operator bool(AnimationState state)
        {
            return (object)state != null;
        }
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        // For the start: a clip of that name and length in seconds.
        public AnimationState AddState(string stateName, float length)
        {
            AnimationState state = new AnimationState { name = stateName, length = length };
            states.Add(state);
            return state;
        }

        public AnimationState this[string stateName]
        {
            get { return states.Find(s => s.name == stateName); }
        }

        // Enables the default state without rewinding it.
        public bool Play()
        {
            if (states.Count == 0)
                return false;
            // States that are already enabled keep running here, whereas Unity's Play stops the
            // other animations in the same layer by default.
            states[0].enabled = true;
            return true;
        }

        // A state that reaches its end stops there, as a clip that plays once does.
        internal void Advance(float deltaTime)
        {
            foreach (AnimationState state in states)
            {
                if (!state.enabled)
                    continue;
                state.normalizedTime += state.speed * deltaTime / state.length;
                if (state.normalizedTime >= 1f)
                {
                    state.enabled = false;
                    state.normalizedTime = 0f;
                }
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    // A pinhole camera looking along its transform's forward axis.
    public class Camera : Behaviour
    {
        public static Camera main { get; internal set; }

        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;

        float FocalLength
        {
            get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Quaternion inverse = transform.rotation;
            inverse.x = -inverse.x;
            inverse.y = -inverse.y;
            inverse.z = -inverse.z;
            Vector3 local = inverse * (position - transform.position);
            float depth = Math.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            // The camera's viewport rect is not applied: points map as if the camera filled the
            // whole screen, whereas Unity places them within the camera's pixel rect.
            return new Vector3(Screen.width * 0.5f + FocalLength * local.x / depth,
                Screen.height * 0.5f + FocalLength * local.y / depth, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, FocalLength);
            // The ray starts at the camera's position here; Unity's ray starts on the camera's
            // near clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    // An axis-aligned box at its transform, scaled by the transform's scale.
    public class BoxCollider : Component
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            // The transform's rotation is never applied, so the box stays aligned to the world
            // axes, whereas Unity's box collider turns with its transform.
            Vector3 scale = transform.localScale;
            Vector3 middle = transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            float[] half = { Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f, Math.Abs(size.z * scale.z) / 2f };
            float[] origin = { ray.origin.x - middle.x, ray.origin.y - middle.y, ray.origin.z - middle.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            // Because near starts at 0, a ray that starts inside the box hits at distance 0 here,
            // whereas Unity's Collider.Raycast does not report a hit for rays that start inside
            // the collider.
            float near = 0f, far = maxDistance;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (Math.Abs(origin[axis]) > half[axis])
                        return false;
                    continue;
                }
                float t1 = (-half[axis] - origin[axis]) / direction[axis];
                float t2 = (half[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            hitInfo.distance = near;
            hitInfo.point = ray.origin + ray.direction * near;
            return true;
        }
    }

    public class Material : Object
    {
        // For the start: a blank material with a name.
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play does nothing here: no particles are emitted, unlike Unity's ParticleSystem.Play.
        /// </summary>
        public void Play() { }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text { get { return content; } }
    }
}
