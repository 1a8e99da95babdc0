// Stand-in for the Unity engine's built-in components: camera, colliders, renderer, animator, audio, particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Takes the first enabled camera on an active object, whatever its tag. Unity's
                // Camera.main returns only a camera tagged MainCamera.
                foreach (GameObject go in Host.SceneObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the position unchanged. Unity converts screen pixels into world space through
        /// the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    // A state may carry events (a method sent by SendMessage at a time) and poses (a transform's
    // local position set at a time), as a clip's events and curves do.
    public class Animator : Behaviour
    {
        public string defaultState;
        public List<AnimationKey> keys = new List<AnimationKey>();
        [NonSerialized] string state;
        [NonSerialized] float stateTime;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string currentState { get { return state; } }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            Fire(-1, 0);
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public void AddEvent(string stateName, float time, string method, object argument = null)
        {
            keys.Add(new AnimationKey { state = stateName, time = time, method = method, argument = argument });
        }

        public void AddPose(string stateName, float time, Transform target, Vector3 localPosition)
        {
            keys.Add(new AnimationKey { state = stateName, time = time, target = target, localPosition = localPosition });
        }

        internal void Tick(float deltaTime)
        {
            if (state == null)
            {
                if (defaultState == null)
                    return;
                Play(defaultState);
            }
            float from = stateTime;
            stateTime += deltaTime;
            Fire(from, stateTime);
        }

        void Fire(float from, float to)
        {
            string playing = state;
            foreach (AnimationKey key in keys.ToArray())
            {
                if (key.state != playing || key.time <= from || key.time > to || state != playing)
                    continue;
                if (key.target != null)
                    key.target.localPosition = key.localPosition;
                else if (key.argument != null)
                    SendMessage(key.method, key.argument);
                else
                    SendMessage(key.method);
            }
        }
    }

    [Serializable]
    public class AnimationKey
    {
        public string state;
        public float time;
        public string method;
        public object argument;
        public Transform target;
        public Vector3 localPosition;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1;
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            if (!mute)
                Debug.Log("sound: " + name);
        }

        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public bool enableEmission = true;

        public void Play() { isPlaying = true; }
        /// <summary>
        /// Ignores withChildren. In Unity, true also plays the child particle systems.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
