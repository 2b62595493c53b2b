/*
 * Runs the game from the console in place of the Unity player. Main picks the save folder,
 * registers the scene builders, queues SplashScene and steps one frame so that the scene is built.
 * It then passes each input line to Run and prints the scene tree after each one. Run turns a
 * command into Engine steps: a click runs as the input of a single frame, and a wait steps as many
 * frames as the seconds cover. Describe walks the active objects from the roots down.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start, doing Unity's part: loads SplashScene, then reads one command a line, `click NAME` or
/// `wait SECONDS`, and prints the scene after each, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "SaveData");
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScene");
        // LoadScene only queues the scene, and this step builds it at its end, so the first
        // printout shows the new scene before any of its Start methods have run.
        Engine.Step();
        Console.Write(Describe());
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.Write(Describe());
        }
    }

    public static void Run(string line)
    {
        // Splitting into at most two parts keeps the spaces in a name, so "click Button (1)"
        // targets the object named "Button (1)".
        string[] words = line.Trim().Split(' ', 2);
        if (words[0] == "click" && words.Length == 2)
        {
            // The click runs inside the frame, after the Start calls and before Update, where
            // Unity handles input.
            Engine.Step(() => Click(words[1]));
        }
        else if (words[0] == "wait" && words.Length == 2)
        {
            // The frame count is the seconds divided by the frame time, rounded: at a frame time
            // of 0.02, "wait 1.5" gives 75 frames. A result of zero or less steps nothing.
            // Invariant parsing reads "1.5" the same in any locale. The loop stops early once the
            // game quits.
            for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0 && !Application.quitting; frames--)
            {
                Engine.Step();
            }
        }
        else
        {
            Console.WriteLine("commands: click NAME, wait SECONDS");
        }
    }

    /// <summary>
    /// A button is selected and its onClick runs if it is interactable; anything else gets
    /// OnMouseDown.
    /// </summary>
    static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        Button button = target.GetComponent<Button>();
        if (button == null)
        {
            // SendMessage calls OnMouseDown on every component of the object that has one.
            target.SendMessage("OnMouseDown");
        }
        else
        {
            // The button is selected before the interactable check, so a disabled button still
            // becomes the current selection.
            EventSystem.current.currentSelectedGameObject = target;
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }
    }

    public static string Describe()
    {
        StringBuilder text = new StringBuilder();
        // With no skybox set, the name after "skybox" is empty.
        text.AppendLine("== " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", skybox " + RenderSettings.skybox?.name);
        foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Describe(root.transform, "", text);
        }
        return text.ToString();
    }

    static void Describe(Transform transform, string indent, StringBuilder text)
    {
        GameObject shown = transform.gameObject;
        // Skipping an inactive object also skips its whole subtree, so buttons on hidden panels
        // are not listed.
        if (!shown.activeSelf)
        {
            return;
        }
        text.Append(indent + shown.name);
        Text label = shown.GetComponent<Text>();
        if (label != null)
        {
            text.Append(" \"" + label.text + "\"");
        }
        Image image = shown.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            text.Append(" [" + image.sprite.name + "]");
        }
        // A disabled Image is still listed, marked hidden, and its sprite name is still shown.
        if (image != null && !image.enabled)
        {
            text.Append(" (hidden)");
        }
        Button button = shown.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            text.Append(" (not interactable)");
        }
        BlockComponent block = shown.GetComponent<BlockComponent>();
        if (block != null)
        {
            text.Append(" " + block.value + " at " + transform.position);
        }
        text.AppendLine();
        foreach (Transform child in transform)
        {
            Describe(child, indent + "  ", text);
        }
    }
}
