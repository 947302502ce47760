using UnityEngine;

/// <summary>
/// Keyboard test mover. Speeds are in world units per second on each axis.
/// </summary>
public class PlayerTest : MonoBehaviour
{
    public float speedH;
    public float speedV = 1;
    private Rigidbody2D physics2;
    // Start is called before the first frame update
    void Start()
    {
        physics2 = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Raw axes give -1, 0 or 1 with no smoothing.
        var vx = Input.GetAxisRaw("Horizontal");
        var vy = Input.GetAxisRaw("Vertical");
        var pos = Vector2.right * vx * speedH + Vector2.up * vy * speedV;
        // Scaling by deltaTime keeps the speed independent of frame rate.
        pos *= Time.deltaTime;
        physics2.MovePosition((Vector2)transform.position + pos);
    }
}
