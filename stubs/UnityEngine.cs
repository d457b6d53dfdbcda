// Stand-in for the Unity engine: the plain types the plugin and the game stand-in use.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public class Object
    {
        public static implicit operator bool(Object obj) => obj is not null;
    }

    public class Transform : Object
    {
        public Vector3 position;

        public Vector3 TransformVector(Vector3 vector) => vector;
    }

    public class MonoBehaviour : Object
    {
        public Transform transform = new();
    }

    public class ScriptableObject : Object
    {
    }
}

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        public static bool active;
    }
}
