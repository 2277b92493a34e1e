/*
 * A level chunk that places itself by its anchors and turns itself off once the player is far
 * enough past it, telling its pool through OnDespawn when disabled.
 */
using UnityEngine;

public class LevelModule : MonoBehaviour
{
    [SerializeField]
    private Transform leftAnchor;
    public Transform rightAnchor;
    public float despawnDistance;

    public delegate void Despawn(LevelModule module);
    public Despawn OnDespawn;

    private void OnDisable()
    {
        if(OnDespawn != null)
            OnDespawn(this);
    }

    private void Update()
    {
        CheckDespawn();
    }

    private void CheckDespawn()
    {
        // Example: despawnDistance 10 with the right anchor at x 50 disables the module once the
        // player reaches x 60.
        if (GameManager.instance.playerTransform.position.x - despawnDistance >= rightAnchor.position.x)
            this.gameObject.SetActive(false);
    }

    public void JoinTo(Transform anchor)
    {
        PositionAt(anchor.position);
    }

    public void JoinTo(Vector3 anchor)
    {
        PositionAt(anchor);
    }

    public void JoinTo(LevelModule previousModule)
    {
        PositionAt(previousModule.rightAnchor.position);
    }

    private void PositionAt(Vector3 anchor)
    {
        // Subtracting the left anchor's local offset lands that anchor on the target point, so
        // consecutive modules meet edge to edge.
        transform.position = anchor - leftAnchor.localPosition;
    }
}
