// Stand-in for Unity's Collider2D (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    // No physics: NGUI's UICamera stand-in hit-tests the colliders itself.
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }
}
