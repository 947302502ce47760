/*
 * Draws a line through the points transforms every frame, in edit mode too. positionCount is set
 * only in Start, so the line keeps its original count if points changes length later.
 */
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class Noodle : MonoBehaviour {
    public LineRenderer lineRenderer;
    public Transform[] points;
    Rigidbody2D Rigidbody2;
    public void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = points.Length;
    }
    public void Update()
    {
        lineRenderer.SetPositions(points.Select(q => q.position).ToArray());
    }
}
