using UnityEngine;

/// <summary>
/// A wall of the board; a click on it moves every block toward it.
/// </summary>
public class BoundaryComponent : MonoBehaviour
{
    public Directions direction;

    void OnMouseDown()
    {
        NotificationManager.DefaultManager().PostNotification("OnClickBoundariesEdge", this, direction.ToString());
    }
}
