/*
 * Draws a two-point line between two transforms and refreshes its ends every frame. The line is
 * hidden while the ends are more than 5 units apart.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Rope : MonoBehaviour
{
    public Transform startPosition;
    public Transform endPosition;
    [HideInInspector]
    public LineRenderer lr;
    private Vector3[] positions;
    public float width = 0.05f;
    
    // Start is called before the first frame update
    void Start()
    {
        // Start caches the LineRenderer and sets the width; Update relies on lr being set here.
        positions = new[] {startPosition.position, endPosition.position};
        lr = GetComponent<LineRenderer>();
        lr.SetPositions(positions);
        lr.SetWidth(width, width);
    }

    // Update is called once per frame
    void Update()
    {
        positions = new[] {startPosition.position, endPosition.position};
        lr.SetPositions(positions);
        // Example: ends 6 units apart disable the renderer, and it comes back on as soon as the
        // distance is 5 or less; the positions are updated either way.
        if (Vector3.Distance(startPosition.position, endPosition.position) > 5f)
        {
            lr.enabled = false;
        }
        else
        {
            lr.enabled = true;
        }
    }
}
