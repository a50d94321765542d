/*
 * Moves this object toward a target every physics step, either copying it through transform.Set or
 * damping position with Lerp. With wall clipping, a sphere cast from wallClipStartPos toward the
 * target stops the position short of any hit on wallClipMask.
 */
using UnityEngine;

// Скрипт, который позволяет камере в приложении следовать за нужным объектом
public class SmoothFollow : MonoBehaviour
{
    [SerializeField]
    public Transform target;

    [SerializeField]
    public float positionDamping;

    [SerializeField]
    public float rotationDamping;

    public bool useDamping = true;
    private new Transform transform;

    // wall clipping

    [Header("WallClip")]
    public bool useWallClip;
    public LayerMask wallClipMask;

    public Transform wallClipStartPos;

    public float sphereCastRadius = 0.3f;

    public Renderer[] transparentRenderers;

    public AnimationCurve transparencyByDistanceCurve;

    public System.Collections.Generic.List<Material> materials;


    private void Awake()
    {
        this.transform = base.transform;

        if (target)
            this.transform.Set(target);
    }

    private void FixedUpdate()
    {
        if (!target)
        {
            Debug.LogError("There is no target!");
            return;
        }

        Vector3 preferPosition = target.position;

        if (useWallClip)
        {
            preferPosition = this.WallClipPosition();
        }

        if (useDamping)
        {   
            // Each step covers a fraction of the remaining gap: damping 5 with a 0.02 s step moves
            // 10% of it.
            preferPosition = Vector3.Lerp(this.transform.position, preferPosition, Time.deltaTime * positionDamping);
            this.transform.position = preferPosition;

            // The ratio is 0 at the start point and 1 at the target's distance; 2 m out of a 4 m
            // gap gives 0.5.
            float lerpValue = (transform.position - wallClipStartPos.position).magnitude / (wallClipStartPos.position - target.position).magnitude;
            Quaternion preferRotation = Quaternion.Lerp(wallClipStartPos.rotation, target.rotation, lerpValue);

            transform.rotation = Quaternion.Lerp(transform.rotation, preferRotation, Time.deltaTime * rotationDamping);

        }
        else
        {
            this.transform.Set(target);
        }
    }

    private Vector3 WallClipPosition()
    {
        Vector3 direction = target.position - wallClipStartPos.position;
        // Starting one radius behind the start point lets the cast catch a wall already touching
        // it.
        Ray ray = new Ray(wallClipStartPos.position - direction.normalized * sphereCastRadius, direction);
        RaycastHit hit;
        if (Physics.SphereCast(ray, sphereCastRadius, out hit, direction.magnitude + sphereCastRadius, wallClipMask, QueryTriggerInteraction.Ignore))
        {
            // Backs off six radii from the hit distance; a hit at 3 with radius 0.3 gives 1.2
            // along the direction.
            return wallClipStartPos.position + direction.normalized * (hit.distance - sphereCastRadius * 6);
        }

        return target.position;
    }
}
