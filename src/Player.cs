/*
 * Drags a 2D body with the mouse or the first touch while keeping it inside a thin band around its
 * starting height. It also scales the body's width by the game manager's WanSize. Start records
 * the band and the base width, and subscribes the width refresh to FreshHelpsImmediate_. Update
 * converts the pointer to world space, keeps the offset taken when the press began, and moves the
 * body through its Rigidbody2D.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    private Camera main;
    private Rigidbody2D rigidbody2;
    public float MoveEdgeDis;
    private Vector2 yRange;

    private float sizeSource;

    private bool keyDown;
    private Vector2 keyPosOffset;
    // Start is called before the first frame update
    void Start()
    {
        // The allowed y band is the start height plus or minus 0.1, so vertical drags barely move
        // the body.
        yRange.x = transform.position.y - 0.1f;
        yRange.y = transform.position.y + 0.1f;
        main = Camera.main;
        rigidbody2 = GetComponent<Rigidbody2D>();
        var scale = transform.localScale;
        sizeSource = scale.x;
        // The lambda captures scale, so each refresh sets x to sizeSource times WanSize. For
        // example, a base width of 2 and a WanSize of 1.5 give a width of 3.
        System.Action sizeFresh = () =>
        {
            scale.x = sizeSource * SingleMono<GameManager>.Instance.WanSize;
            transform.localScale = scale;
        };
        sizeFresh();
        SingleMono<GameManager>.Instance.FreshHelpsImmediate_ += sizeFresh;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3? pos = null;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            pos = touch.position;
        }
        // This is checked after touch, so a held left mouse button wins over a touch in the same
        // frame.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            pos = Input.mousePosition;
        }
        if (pos != null)
        {
            pos = main.ScreenToWorldPoint(pos.Value);
            // Storing the offset on the first frame of a press keeps the body from jumping to the
            // pointer; it keeps its distance from the pointer while dragging.
            if (!keyDown)
            {
                keyDown = true;
                keyPosOffset.x = transform.position.x - pos.Value.x;
                keyPosOffset.y = transform.position.y - pos.Value.y;
            }
            var posW = transform.position;
            var mouseX = pos.Value.x + keyPosOffset.x;
            var mouseY = pos.Value.y + keyPosOffset.y;
            mouseY = Mathf.Clamp(mouseY, yRange.x, yRange.y);
            posW.x = mouseX;
            posW.y = mouseY;
            rigidbody2.MovePosition(posW);
        }
        else
        {
            // Clearing the flag makes the next press capture a fresh offset.
            keyDown = false;
        }
    }

}
