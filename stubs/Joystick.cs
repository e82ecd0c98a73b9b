// Stand-in for the on-screen joystick asset (floating joystick): it reads the one pointer, its handle follows the finger from where the touch began.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    [SerializeField] private float handleRange = 200f;

    public float Horizontal => Direction.x;
    public float Vertical => Direction.y;

    /// <summary>The finger's offset from the touch start, in handle ranges, at most 1 long; zero when not touched.</summary>
    public Vector2 Direction
    {
        get
        {
            if (!Pointer.Pressed) return Vector2.zero;
            var offset = (Pointer.Position - Pointer.StartPosition) / handleRange;
            return offset.magnitude > 1f ? offset.normalized : offset;
        }
    }
}
