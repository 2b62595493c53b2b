using UnityEngine;

/// <summary>
/// A block on the board: slides to the cell it is sent to, and clears once when matched unless it
/// is fixed.
/// </summary>
public class BlockComponent : MonoBehaviour
{
    public int value;
    public bool moveable = true;
    public Vector3 targetPosition;

    private bool moving;
    private bool matched;
    private float speed = 10.0f; // cells per second

    public void MoveTowards(Vector3 target)
    {
        targetPosition = target;
        if (transform.position != target)
        {
            moving = true;
            NotificationManager.DefaultManager().PostNotification("OnMovementStart_Block", this);
        }
    }

    void Update()
    {
        if (moving)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
            if (transform.position == targetPosition)
            {
                moving = false;
                NotificationManager.DefaultManager().PostNotification("OnMovementDone_Block", this);
            }
        }
    }

    public void Matched()
    {
        if (moveable && !matched)
        {
            matched = true;
            NotificationManager.DefaultManager().PostNotification("OnDestroy_Block", this);
            Destroy(gameObject);
        }
    }
}
