using UnityEngine;

/// <summary>
/// Moves the collider to the camera's top or bottom edge every frame so the bounds follow the view.
/// </summary>
public class JetpackBounds : MonoBehaviour {
    private Vector3 cameraTop;
    private Vector3 cameraBottom;
    public bool top;                        // Allow this object to be a top or bottom edge depending on the value being set true
    private BoxCollider boundaryCollider;
    public float offsetY;

    private void Start() {
        boundaryCollider = gameObject.GetComponent<BoxCollider>();
    }

    private void Update() {

        // ViewportToWorldPoint with z 0 uses the camera's near plane depth; only y is used here.
        cameraTop = Camera.main.ViewportToWorldPoint(new Vector3(0,1,0));
        cameraBottom = Camera.main.ViewportToWorldPoint(new Vector3(0,0,0));

        // Depending if this is the top or bottom object, move their position to the edges of the camera
        if (top) {
            boundaryCollider.center = new Vector3(0, cameraTop.y + offsetY, 0);
        } else {
            boundaryCollider.center = new Vector3(0, cameraBottom.y + offsetY, 0);
        }
    }
}
