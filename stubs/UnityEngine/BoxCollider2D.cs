// Stand-in for Unity's BoxCollider2D (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }
}
