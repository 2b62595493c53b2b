/*
 * Drives the menu panels. At startup it reads level access and clear flags from achievements into
 * 12-by-12 tables. It then reacts to posted notifications by marking cleared groups and levels on
 * panel buttons, storing the chosen group in settings, and sliding panels. OnChangePanel only
 * places the incoming panel, raises both move flags and sets the target name. Update then slides
 * the target and current panels each frame until both flags drop, and only then makes the target
 * the current panel.
 */
#region

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class UiMenuSystem : UiMenuSystemSetup
{
	/// <summary>
	/// Every entity carrying a UiMenuPanelComponent, gathered in Initiate; each handler searches it
	/// by panel identifier.
	/// </summary>
	public List<EntityBase> panels;

	/// <summary>
	/// Identifier of the panel on screen. While it differs from targetPanel a transition is
	/// running, and Update copies targetPanel into it once both slides end.
	/// </summary>
	public string currentPanel;
	public string targetPanel;

	/// <summary>
	/// True when the target is a child of the current panel, so both panels slide left; false
	/// slides them right. OnChangePanel leaves it unchanged when the two panels are neither parent
	/// nor child.
	/// </summary>
	public bool showChildPanel;

	public bool moveTargetPanel;
	public bool moveCurrentPanel;

	public int selectedGroupIndex;
	public int selectedLevelIndex;

	public Sprite enableButton;
	public Sprite disableButton;

	/// <summary>
	/// Indexed [group, level], both 0 to 11; 1 means the achievement flag is set, 0 otherwise.
	/// </summary>
	public int[,] levelAccess = new int[12, 12];
	public int[,] levelClear = new int[12, 12];
	public int[] groupClear = new int[12];

	public override void Initiate()
	{
		panels = EntityMatcher.AllOfComponents(new List<System.Type>
		{
			typeof(UiMenuPanelComponent)
		});

		NotificationManager.DefaultManager().AddObserver("OnGroupSelect", this);
		NotificationManager.DefaultManager().AddObserver("OnGroupSelected", this);
		NotificationManager.DefaultManager().AddObserver("OnLevelSelected", this);
		NotificationManager.DefaultManager().AddObserver("OnChangePanel", this);

		// Groups are keyed by letters: index 0 is 'A', and incrementing the char gives up to 'L'
		// for index 11, so keys run from access-level-A-1 to clear-level-L-12.
		char _currentGroup = 'A';
		for (int i = 0; i < 12; i++)
		{
			bool _isCurrentGroupCleared = true;
			for (int j = 0; j < 12; j++)
			{
				// Keys number levels from 1, while the arrays index them from 0.
				int _currentLevel = j + 1;
				if (AchievementManager.DefaultManager().achievements["access-level-" + _currentGroup + "-" + _currentLevel] == 1)
				{
					levelAccess[i, j] = 1;
				}
				else
				{
					levelAccess[i, j] = 0;
				}
				if (AchievementManager.DefaultManager().achievements["clear-level-" + _currentGroup + "-" + _currentLevel] == 1)
				{
					levelClear[i, j] = 1;
				}
				else
				{
					levelClear[i, j] = 0;
					// One uncleared level is enough to leave the whole group uncleared.
					_isCurrentGroupCleared = false;
				}
			}
			if (_isCurrentGroupCleared)
			{
				groupClear[i] = 1;
			}
			else
			{
				groupClear[i] = 0;
			}
			++_currentGroup;
		}
	}

	public void OnGroupSelect(Notification notification)
	{
		foreach (EntityBase _panel in panels)
		{
			// Each button under PanelButtonsContainer must be named with its group index as a
			// number, because the name is parsed straight into groupClear. The button's Image
			// child is shown only for cleared groups.
			if (_panel.gameObject.GetComponent<UiMenuPanelComponent>().identifier == "panelSelectGroup")
			{
				foreach (Transform _panelButton in _panel.gameObject.transform.Find("PanelButtonsContainer"))
				{
					if (groupClear[int.Parse(_panelButton.gameObject.name)] == 0)
					{
						_panelButton.transform.Find("Image").GetComponent<Image>().enabled = false;
					}
					else
					{
						_panelButton.transform.Find("Image").GetComponent<Image>().enabled = true;
					}
				}
			}
		}
	}

	public void OnGroupSelected(Notification notification)
	{
		// The message is the group index as text; it is stored in settings as a string.
		selectedGroupIndex = int.Parse(notification.message);
		SettingManager.DefaultManager().AddSettings("selectedGroupIndex", selectedGroupIndex + string.Empty);

		foreach (EntityBase _panel in panels)
		{
			if (_panel.gameObject.GetComponent<UiMenuPanelComponent>().identifier == "panelSelectLevel")
			{
				// Level buttons are matched to levels by their order under the container, the
				// first child being level index 0. The sprite and interactable state come from
				// levelAccess, and the Image child from levelClear.
				int _currentLevel = 0;
				foreach (Transform _panelButton in _panel.gameObject.transform.Find("PanelButtonsContainer"))
				{
					if (levelClear[selectedGroupIndex, _currentLevel] == 0)
					{
						_panelButton.transform.Find("Image").GetComponent<Image>().enabled = false;
					}
					else
					{
						_panelButton.transform.Find("Image").GetComponent<Image>().enabled = true;
					}
					if (levelAccess[selectedGroupIndex, _currentLevel] == 0)
					{
						_panelButton.GetComponent<Image>().sprite = disableButton;
						_panelButton.GetComponent<Button>().interactable = false;
					}
					else
					{
						_panelButton.GetComponent<Image>().sprite = enableButton;
						_panelButton.GetComponent<Button>().interactable = true;
					}
					++_currentLevel;
				}
			}
		}
	}

	public void OnLevelSelected(Notification notification)
	{
		SettingManager.DefaultManager().AddSettings("selectedLevelIndex", notification.message);
	}

	public void OnChangePanel(Notification notification)
	{
		foreach (EntityBase _panel in panels)
		{
			if (_panel.gameObject.GetComponent<UiMenuPanelComponent>().identifier == notification.message)
			{
				_panel.gameObject.SetActive(true);
				foreach (UiMenuPanelComponent _child in _panel.gameObject.GetComponent<UiMenuPanelComponent>().children)
				{
					// Going back: when the target is a parent of the current panel, it starts off
					// screen to the left. With Screen.width 1080 and rect.x -540, x is -540 + -540
					// = -1080.
					if (_child.gameObject.GetComponent<UiMenuPanelComponent>().identifier == currentPanel)
					{
						_panel.GetComponent<RectTransform>().localPosition = new Vector3(Screen.width / -2 + _panel.GetComponent<RectTransform>().rect.x, 0, 0);
						showChildPanel = false;
					}
				}
				// Going forward: when the current panel is the target's parent, the target starts
				// on the right, at 540 - (-540) = 1080 with the same numbers.
				if (_panel.gameObject.GetComponent<UiMenuPanelComponent>().parent != null && _panel.gameObject.GetComponent<UiMenuPanelComponent>().parent.identifier == currentPanel)
				{
					_panel.GetComponent<RectTransform>().localPosition = new Vector3(Screen.width / 2 - _panel.GetComponent<RectTransform>().rect.x, 0, 0);
					showChildPanel = true;
				}

				moveCurrentPanel = true;
				moveTargetPanel = true;
			}
		}
		// Set even when no panel matched the message.
		targetPanel = notification.message;
	}

	public void Update()
	{
		if (currentPanel != targetPanel)
		{
			foreach (EntityBase _panel in panels)
			{
				// Panels move about 2000 units per second, about 33 units a frame at 60 frames per
				// second.
				float _distance = 2000 * Time.deltaTime;
				if (_panel.gameObject.GetComponent<UiMenuPanelComponent>().identifier == targetPanel && moveTargetPanel)
				{
					Vector3 _targetPos = _panel.GetComponent<RectTransform>().localPosition;
					Vector3 _diffPos = new Vector3(Screen.width / 2 - _panel.GetComponent<RectTransform>().rect.x, 0, 0);
					if (showChildPanel)
					{
						// MoveTowards toward a point diff.x away just steps by _distance each
						// frame. The slide is ended by the x checks below, not by reaching that
						// point.
						_panel.GetComponent<RectTransform>().localPosition = Vector3.MoveTowards(_targetPos, _targetPos - _diffPos, _distance);
					}
					else
					{
						_panel.GetComponent<RectTransform>().localPosition = Vector3.MoveTowards(_targetPos, _targetPos + _diffPos, _distance);
					}
					if (showChildPanel)
					{
						// The target stops once it crosses x = 0, and it may pass it by up to one
						// step.
						if (_panel.GetComponent<RectTransform>().localPosition.x <= 0)
						{
							moveTargetPanel = false;
						}
					}
					if (!showChildPanel)
					{
						if (_panel.GetComponent<RectTransform>().localPosition.x >= 0)
						{
							moveTargetPanel = false;
						}
					}
				}
				if (_panel.gameObject.GetComponent<UiMenuPanelComponent>().identifier == currentPanel && moveCurrentPanel)
				{
					Vector3 _targetPos = _panel.GetComponent<RectTransform>().localPosition;
					Vector3 _diffPos = new Vector3(Screen.width / 2 - _panel.GetComponent<RectTransform>().rect.x, 0, 0);
					if (showChildPanel)
					{
						_panel.GetComponent<RectTransform>().localPosition = Vector3.MoveTowards(_targetPos, _targetPos - _diffPos, _distance);
						// The current panel stops and is deactivated once it is a full diff.x off
						// screen, on the side opposite to where the target came in.
						if (_panel.GetComponent<RectTransform>().localPosition.x <= -_diffPos.x)
						{
							moveCurrentPanel = false;
							_panel.gameObject.SetActive(false);
						}
					}
					else
					{
						_panel.GetComponent<RectTransform>().localPosition = Vector3.MoveTowards(_targetPos, _targetPos + _diffPos, _distance);
						if (_panel.GetComponent<RectTransform>().localPosition.x >= _diffPos.x)
						{
							moveCurrentPanel = false;
							_panel.gameObject.SetActive(false);
						}
					}
				}
				// This is checked inside the loop, so currentPanel switches as soon as both flags
				// drop.
				if (!moveCurrentPanel && !moveTargetPanel)
				{
					currentPanel = targetPanel;
				}
			}
		}
	}
}
