/*
 * Builds the game's scenes in code. Register maps each scene name to a builder, which Engine runs
 * when that scene loads. Common makes the objects that every scene shares. MainMenu and Game add
 * their own systems, UI trees and button handlers. Panel, Button and UI build the hierarchy. The
 * objects a builder makes are woken in creation order only after the builder returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the part of Unity's scene files: builds SplashScene, MainMenuScene and GameScene object by
/// object when the engine loads them, and wires each button to its handler.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Common returns the system pool, so a lambda wraps it to fit the void Action the
        // dictionary holds.
        UnityEngine.SceneManagement.SceneManager.builders["SplashScene"] = () => Common();
        UnityEngine.SceneManagement.SceneManager.builders["MainMenuScene"] = MainMenu;
        UnityEngine.SceneManagement.SceneManager.builders["GameScene"] = Game;
    }

    /// <summary>
    /// What every scene holds: the pools, the director, and the managers with the music. Returns the
    /// system pool.
    /// </summary>
    public static GameObject Common()
    {
        // Awake runs only after the whole builder finishes, so the pool's Awake also collects the
        // panels that MainMenu later builds under it.
        new GameObject("EntityPool").AddComponent<EntityPool>();
        GameObject systemPool = new GameObject("SystemPool");
        systemPool.AddComponent<SystemPool>();
        new GameObject("Director").AddComponent<DirectorsSetup>();
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<ManagersSetup>();
        managers.AddComponent<AudioSource>();
        managers.AddComponent<SoundtrackPlayer>();
        return systemPool;
    }

    static void MainMenu()
    {
        // Components added here sit beside SystemPool, whose Start initiates every SystemBase on
        // this object once the scene has woken.
        GameObject systemPool = Common();
        UiMenuSystem menu = systemPool.AddComponent<UiMenuSystem>();
        // Both start at the root panel, so the menu begins on the main panel with no move pending.
        menu.currentPanel = "panelMainMenu";
        menu.targetPanel = "panelMainMenu";
        // The sprites are named placeholders only, shown by name in the printed scene.
        menu.enableButton = new Sprite { name = "enable" };
        menu.disableButton = new Sprite { name = "disable" };
        systemPool.AddComponent<BlockSystem>();
        // The pool is active, so Find reaches it even though the panels under it are inactive.
        Transform pool = GameObject.Find("EntityPool").transform;

        Transform main = Panel(pool, "PanelMainMenu", "panelMainMenu", null);
        Button(main, "Play", menu.OnClickButtonMainMenuPlay);
        Button(main, "Settings", menu.OnClickButtonMainMenuSettings);
        Button(main, "Exit", menu.OnClickButtonMainMenuExit);

        // Each panel takes the container of the panel above it, and Panel climbs from that
        // container to the panel component to link the two.
        Transform groups = Panel(pool, "PanelSelectGroup", "panelSelectGroup", main);
        for (int group = 0; group < 12; group++)
        {
            // Group buttons are named 0 to 11 and level buttons 1 to 12, each with a child named
            // Image.
            UI("Image", Button(groups, group.ToString(), menu.OnClickButtonSelectGroupSelect)).AddComponent<Image>();
        }
        // groups.parent is the panel itself, so Back sits beside the container rather than among
        // the numbered buttons.
        Button(groups.parent, "Back", menu.OnClickButtonSelectGroupBack);

        Transform levels = Panel(pool, "PanelSelectLevel", "panelSelectLevel", groups);
        for (int level = 1; level <= 12; level++)
        {
            UI("Image", Button(levels, level.ToString(), menu.OnClickButtonSelectLevelSelect)).AddComponent<Image>();
        }
        Button(levels.parent, "Back", menu.OnClickButtonSelectLevelBack);

        Transform settings = Panel(pool, "PanelSettings", "panelSettings", main);
        // These buttons are told apart only by their names and their Text children, so clicks must
        // use "Button" and "Button (1)".
        UI("Text", Button(settings, "Button", menu.OnClickButtonSettingsSound)).AddComponent<Text>().text = "Sound";
        UI("Text", Button(settings, "Button (1)", menu.OnClickButtonSettingsMusic)).AddComponent<Text>().text = "Music";
        Button(settings.parent, "Back", menu.OnClickButtonSettingsBack);
    }

    static void Game()
    {
        // The game scene's system pool gets the boundary system, which SystemPool initiates at
        // Start.
        Common().AddComponent<BoundarySystem>();
        GameObject board = new GameObject("Board");
        GameSceneCheat game = board.AddComponent<GameSceneCheat>();
        board.AddComponent<AudioSource>();
        game.moveSound = new AudioClip { name = "Move" };
        game.matchSound = new AudioClip { name = "Match" };
        game.winSound = new AudioClip { name = "Win" };
        game.explodeSound = new AudioClip { name = "Explode" };
        game.cameraTarget = new GameObject("CameraTarget");

        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        UI("TextMovesCounter", canvas).AddComponent<Text>().text = "Moves: 0";
        Button(canvas, "HowTo", game.OnButtonHowToClick);
        Button(canvas, "Restart", game.OnButtonRestartClick);
        Button(canvas, "MainMenu", game.OnButtonMainMenuClick);
        // Both panels are built with their buttons and then switched off, so a click on NextLevel
        // or Close reports no active object until a handler shows the panel.
        game.wonPanel = UI("WinPanel", canvas);
        Button(game.wonPanel.transform, "NextLevel", game.OnButtonNextLevelClick);
        Button(game.wonPanel.transform, "MainMenu", game.OnButtonMainMenuClick);
        game.wonPanel.SetActive(false);
        game.howToPanel = UI("HowToPanel", canvas);
        Button(game.howToPanel.transform, "Close", game.OnButtonHowToCloseClick);
        game.howToPanel.SetActive(false);
    }

    /// <summary>
    /// A menu panel entity under the pool, inactive but for the first; returns its buttons' container.
    /// </summary>
    static Transform Panel(Transform pool, string name, string identifier, Transform parentContainer)
    {
        GameObject panel = UI(name, pool);
        // The rect is centred horizontally and 1080 high: at a screen width of 1920 it spans x
        // from -960 to 960 and y from -540 to 540.
        panel.GetComponent<RectTransform>().rect = new Rect(-Screen.width / 2, -540, Screen.width, 1080);
        panel.AddComponent<Entity>();
        UiMenuPanelComponent component = panel.AddComponent<UiMenuPanelComponent>();
        component.identifier = identifier;
        if (parentContainer != null)
        {
            // The container's parent is the panel object above it, and the link is made both ways
            // so the menu can move down to children and back up to the parent.
            component.parent = parentContainer.parent.GetComponent<UiMenuPanelComponent>();
            component.parent.children.Add(component);
        }
        // Only a panel without a parent, the main menu, starts active.
        panel.SetActive(parentContainer == null);
        // The container is returned so that buttons go inside it and later panels can name it as
        // their parent.
        return UI("PanelButtonsContainer", panel.transform).transform;
    }

    static Transform Button(Transform parent, string name, Action onClick)
    {
        GameObject button = UI(name, parent);
        button.AddComponent<Image>();
        // The click handler is attached directly, and Program.Click invokes it only when the
        // button is interactable.
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button.transform;
    }

    static GameObject UI(string name, Transform parent)
    {
        GameObject element = new GameObject(name, typeof(RectTransform));
        // Parenting after creation leaves the local position at zero, so each element sits at its
        // parent's position.
        element.transform.parent = parent;
        return element;
    }
}
