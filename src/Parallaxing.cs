/*
 * Moves a background horizontally against the camera's motion each frame, scaled by parallaxFactor
 * and eased toward the target with a lerp.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
    private Transform cam;
    private Vector3 previousCamPos;

    [SerializeField]
    private float parallaxFactor = 20f;
    [SerializeField]
    private float smoothing = 1f;

    private void Awake()
    {
        cam = Camera.main.transform;
    }
    
    private void Start()
    {
        previousCamPos = cam.position;
    }

    private void Update()
    {
        // Example: the camera moving right by 0.1 with factor 20 puts the target 2 units left;
        // smoothing 1 at 60 fps covers about 1/60 of that gap, roughly 0.033 units, this frame.
        float parallax = (previousCamPos.x - cam.position.x) * parallaxFactor;

        float backgroundTargetPosX = transform.position.x + parallax;

        Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, transform.position.y, transform.position.z);

        transform.position = Vector3.Lerp(transform.position, backgroundTargetPos, smoothing * Time.deltaTime);

        previousCamPos = cam.position;
    }
}
