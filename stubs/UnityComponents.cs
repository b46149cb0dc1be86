// Stand-in for the game engine's built-in components (UnityEngine, UnityEngine.UI): camera, 2D colliders
// and bodies, UI text and input fields, meshes and legacy animation. They hold what they are given;
// nothing is drawn, simulated or played back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        // A force over one fixed step of 0.02 s on a body of mass 1.
        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, where Shader.Find returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public struct BoneWeight
    {
        public int boneIndex0;
        public float weight0;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;
        public BoneWeight[] boneWeights;
        public Matrix4x4[] bindposes;
        /// <summary>
        /// This does nothing in this stub, whereas Unity computes the mesh's normals from its
        /// triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
        public Transform[] bones;
        public Mesh sharedMesh;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
    }

    public enum WrapMode { Default, Once, Loop, PingPong }

    public class AnimationClip : Object
    {
        public bool legacy;
        public WrapMode wrapMode;
        public List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
        public void SetCurve(string path, Type type, string property, AnimationCurve curve) => curves.Add((path, type, property, curve));
    }

    public class Animation : Behaviour
    {
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public AnimationClip clip;
        public bool isPlaying;
        public void AddClip(AnimationClip clip, string name) => clips[name] = clip;
        public void Play(string name)
        {
            clip = clips[name];
            isPlaying = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = new Color(0, 0, 0);
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}

// Named by the scripts' using directives only.
namespace UnityEngine.EventSystems { }
namespace TMPro { }
