// Stand-in for Unity's UI, navigation and scene modules (not rebuilt): plain UI components, agents
// that walk straight, scenes loaded from the host's build order.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public Graphic placeholder;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        bool hasDestination;

        /// <summary>
        /// Always PathComplete in this stub, while Unity's agent reports a partial or invalid path
        /// when the destination cannot be fully reached.
        /// </summary>
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public float remainingDistance => (destination - transform.position).magnitude;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasDestination = true;
        }

        // While enabled, walks straight over the ground toward the destination.
        internal void Move()
        {
            Vector3 left = destination - transform.position;
            left.y = 0;
            if (hasDestination && enabled)
            {
                transform.position += left.magnitude <= speed * Time.deltaTime ? left : left.normalized * (speed * Time.deltaTime);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.Request(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.Request(Host.BuildOrder.FindIndex(s => s.name == sceneName));
        public static Scene GetActiveScene() => new Scene { name = Host.BuildOrder[Host.SceneIndex].name };
    }
}
