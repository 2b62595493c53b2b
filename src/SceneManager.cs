/// <summary>
/// Switches scenes for the game's scripts. The old scene's observers are dropped, so none of its
/// destroyed objects is called.
/// </summary>
public class SceneManager
{
    public static void SwitchScene(string name)
    {
        NotificationManager.DefaultManager().RemoveObservers();
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
    }
}
