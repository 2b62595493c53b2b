/*
 * Click handlers for the menu buttons. They turn clicks into notifications that UiMenuSystem
 * observes, toggle the sound and music settings along with their button labels, and leave for the
 * game scene. Panel changes go through the OnChangePanel notification, with a panel identifier as
 * the message.
 */
#region

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

public class UiMenuSystemSetup : SystemBase
{
	public void OnClickButtonMainMenuPlay()
	{
		NotificationManager.DefaultManager().PostNotification("OnChangePanel", this, "panelSelectGroup");
		// Posted after the panel change so that the group buttons' cleared marks are refreshed
		// from groupClear.
		NotificationManager.DefaultManager().PostNotification("OnGroupSelect", this);
	}

	public void OnClickButtonMainMenuSettings()
	{
		NotificationManager.DefaultManager().PostNotification("OnChangePanel", this, "panelSettings");

		// Labels are set from the saved settings each time the panel opens. The first button under
		// the container shows sound effects, and "Button (1)" shows music.
		if (SettingManager.DefaultManager().settings["soundeffects-play"] == "true")
		{
			GameObject.Find("PanelSettings/PanelButtonsContainer/Button").GetComponentsInChildren<Text>()[0].text = "Sound: On";
		}
		else
		{
			GameObject.Find("PanelSettings/PanelButtonsContainer/Button").GetComponentsInChildren<Text>()[0].text = "Sound: Off";
		}

		if (SettingManager.DefaultManager().settings["soundtracks-play"] == "true")
		{
			GameObject.Find("PanelSettings/PanelButtonsContainer/Button (1)").GetComponentsInChildren<Text>()[0].text = "Music: On";
		}
		else
		{
			GameObject.Find("PanelSettings/PanelButtonsContainer/Button (1)").GetComponentsInChildren<Text>()[0].text = "Music: Off";
		}
	}

	public void OnClickButtonMainMenuExit()
	{
		Application.Quit();
	}

	public void OnClickButtonSettingsSound()
	{
		// The clicked button is taken from the event system's current selection, so this handler
		// relies on being called from that button's click.
		GameObject _thisButton = EventSystem.current.currentSelectedGameObject;
		if (SettingManager.DefaultManager().settings["soundeffects-play"] == "true")
		{
			_thisButton.GetComponentsInChildren<Text>()[0].text = "Sound: Off";
			// Settings hold the strings "true" and "false" and are saved after every toggle.
			SettingManager.DefaultManager().settings["soundeffects-play"] = "false";
		}
		else
		{
			_thisButton.GetComponentsInChildren<Text>()[0].text = "Sound: On";
			SettingManager.DefaultManager().settings["soundeffects-play"] = "true";
		}
		SettingManager.DefaultManager().SaveSettings();
	}

	public void OnClickButtonSettingsMusic()
	{
		GameObject _thisButton = EventSystem.current.currentSelectedGameObject;
		if (SettingManager.DefaultManager().settings["soundtracks-play"] == "true")
		{
			_thisButton.GetComponentsInChildren<Text>()[0].text = "Music: Off";
			SettingManager.DefaultManager().settings["soundtracks-play"] = "false";
		}
		else
		{
			_thisButton.GetComponentsInChildren<Text>()[0].text = "Music: On";
			SettingManager.DefaultManager().settings["soundtracks-play"] = "true";
		}
		SettingManager.DefaultManager().SaveSettings();
	}

	public void OnClickButtonSettingsBack()
	{
		NotificationManager.DefaultManager().PostNotification("OnChangePanel", this, "panelMainMenu");
	}

	public void OnClickButtonSelectGroupSelect()
	{
		// The button's name, a group index, is posted before the panel change so that
		// OnGroupSelected can parse it and set up the level buttons.
		NotificationManager.DefaultManager().PostNotification("OnGroupSelected", this, EventSystem.current.currentSelectedGameObject.name);
		NotificationManager.DefaultManager().PostNotification("OnChangePanel", this, "panelSelectLevel");
	}

	public void OnClickButtonSelectGroupBack()
	{
		NotificationManager.DefaultManager().PostNotification("OnChangePanel", this, "panelMainMenu");
	}

	public void OnClickButtonSelectLevelSelect()
	{
		// The level button's name is stored as selectedLevelIndex before the switch to GameScene.
		NotificationManager.DefaultManager().PostNotification("OnLevelSelected", this, EventSystem.current.currentSelectedGameObject.name);
		SceneManager.SwitchScene("GameScene");
	}

	public void OnClickButtonSelectLevelBack()
	{
		// Going back drops the stored group choice; the ContainsKey check skips removal when no
		// group was stored.
		if (SettingManager.DefaultManager().settings.ContainsKey("selectedGroupIndex"))
		{
			SettingManager.DefaultManager().RemoveSetting("selectedGroupIndex");
		}
		NotificationManager.DefaultManager().PostNotification("OnChangePanel", this, "panelSelectGroup");
	}
}
