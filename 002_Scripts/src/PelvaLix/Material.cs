using UnityEngine;

namespace PelvaLix
{
    /// <summary>A ground surface of the physics library, put on colliders the ray tracer hits.</summary>
    public class Material : MonoBehaviour
    {
        /// <summary>
        /// Left as is by this library; it holds data for the game itself.
        /// </summary>
        public object userData;
    }
}
