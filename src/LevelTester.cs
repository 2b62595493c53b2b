/*
 * Drives the game with random input: starting two seconds after Start and then every 0.33 seconds,
 * it posts a random Directions name as an edge click. After 1000 moves it reloads the game scene.
 */
using UnityEngine;

public class LevelTester : MonoBehaviour
{
    private int currentMoves;
    private string lastDirection;

    private int maxMoves = 1000;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("FakeInput", 2.0f, 0.33f);
        // Keeps the repeated input running while the application window is not focused.
        Application.runInBackground = true;
    }

    public void FakeInput()
    {
        string[] choices = System.Enum.GetNames(typeof(Directions));
        string direction = choices[Random.Range(0, choices.Length)];
        NotificationManager.DefaultManager().PostNotification("OnClickBoundariesEdge", this, direction);

        currentMoves++;
        if (currentMoves == maxMoves)
        {
            SceneManager.SwitchScene("GameScene");
        }
    }
}
