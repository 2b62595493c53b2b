/*
 * Sets up each scene of a Unity game: every scene-specific Initiate method first calls Initiate to
 * find the pool objects and pick a random skybox, then does its own work. The splash director
 * schedules a switch to the main menu after three seconds. The main menu director clears any
 * stored group and level choice. The game scene director fills levelArray through
 * PopulateLevelArray, derives the grid size from the chosen group, builds six thin walls around
 * the grid and adds a block entity for each nonzero cell of the chosen level. It therefore needs
 * selectedGroupIndex and selectedLevelIndex to be set in SettingManager before it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class DirectorsSetup : MonoBehaviour {

	/// <summary>
	/// Set by Initiate; block and boundary entities are registered here.
	/// </summary>
	public EntityPool entityPool;
	public SystemPool systemPool;

	/// <summary>
	/// Indexed as [group, level - 1] by the game scene, so stored level indices start at 1 while
	/// group indices start at 0.
	/// </summary>
	public Level[,] levelArray = new Level[12, 12];

	/// <summary>
	/// GameObject.Find returns null when no object has that name, and the GetComponent call that
	/// follows would then throw, so scenes must contain objects named EntityPool and SystemPool.
	/// </summary>
	public void Initiate () {
		//GetComponents
		entityPool = GameObject.Find ("EntityPool").GetComponent<EntityPool> ();
		systemPool = GameObject.Find ("SystemPool").GetComponent<SystemPool> ();

		//SkyboxSetup
		List<Material> skyboxes = new List<Material> ();
		skyboxes.Add(Resources.Load("Skyboxes/CloudyCrown_01_Midday/CloudyCrown_Midday") as Material);
		skyboxes.Add(Resources.Load("Skyboxes/CloudyCrown_02_Evening/CloudyCrown_Evening") as Material);
		skyboxes.Add(Resources.Load("Skyboxes/CloudyCrown_03_Midnight/CloudyCrown_Midnight") as Material);
		skyboxes.Add(Resources.Load("Skyboxes/CloudyCrown_04_Sunset/CloudyCrown_Sunset") as Material);
		skyboxes.Add(Resources.Load("Skyboxes/CloudyCrown_05_Daybreak/CloudyCrown_Daybreak") as Material);
		// The integer overload of Random.Range excludes its upper bound, so the index runs from 0
		// to Count - 1, here 0 to 4.
		RenderSettings.skybox = skyboxes [UnityEngine.Random.Range (0, skyboxes.Count)];
	}

	public void InitiateGameDirector () {
	}

	public void InitiateSplashSceneDirector () {
		Initiate ();

		// Invoke looks the method up by its name string, so renaming EndSplash breaks this call
		// without any compile error.
		Invoke ("EndSplash", 3);
	}

	public void EndSplash () {
		SceneManager.SwitchScene ("MainMenuScene");
	}

	public void InitiateMainMenuSceneDirector () {
		Initiate ();

		//Remove Selected Settings
		if (SettingManager.DefaultManager ().settings.ContainsKey ("selectedGroupIndex")) {
			SettingManager.DefaultManager ().RemoveSetting ("selectedGroupIndex");
		}
		if (SettingManager.DefaultManager ().settings.ContainsKey ("selectedLevelIndex")) {
			SettingManager.DefaultManager ().RemoveSetting ("selectedLevelIndex");
		}
	}

	public void InitiateGameSceneDirector () {
		Initiate ();
		PopulateLevelArray ();

		//Remove Previous Settings
		if (SettingManager.DefaultManager ().settings.ContainsKey ("selectedLevelSize")) {
			SettingManager.DefaultManager ().RemoveSetting ("selectedLevelSize");
		}

		// The grid edge length is the group index plus 3, so group 0 gives a 3-cube grid and group
		// 2 gives 5; it is stored back as a string such as "5".
		float sizeValue = float.Parse (SettingManager.DefaultManager ().GetSetting ("selectedGroupIndex")) + 3;
		SettingManager.DefaultManager ().AddSettings ("selectedLevelSize", sizeValue + string.Empty);

		//Level Boundaries
		{
			GameObject boundary;
			Entity boundaryEntity;
			boundary = GameObject.CreatePrimitive (PrimitiveType.Cube);
			boundary.name = "BoundaryXPlus";
			// Blocks are unit cubes centred on integer coordinates 0 to size - 1, so the room
			// spans -0.5 to size - 0.5 on each axis; for size 3 this wall sits at (2.5, 1, 1) with
			// scale (0.01, 3, 3).
			boundary.transform.position = new Vector3 (sizeValue - 0.5f, (sizeValue / 2) - 0.5f, (sizeValue / 2) - 0.5f);
			boundary.transform.localScale = new Vector3 (0.01f, sizeValue, sizeValue);
			boundaryEntity = boundary.AddComponent<Entity> ();
			boundary.AddComponent<BoundaryComponent> ();
			boundary.GetComponent<BoundaryComponent> ().direction = Directions.xPlus;
			boundary.GetComponent<MeshRenderer> ().material = Resources.Load ("Materials/Props/Boundaries") as Material;
			entityPool.Add (boundaryEntity, true);

			boundary = GameObject.CreatePrimitive (PrimitiveType.Cube);
			boundary.name = "BoundaryXMinus";
			// Mirror of the x-plus wall on the low side, at x = -0.5.
			boundary.transform.position = new Vector3 (-0.5f, (sizeValue / 2) - 0.5f, (sizeValue / 2) - 0.5f);
			boundary.transform.localScale = new Vector3 (0.01f, sizeValue, sizeValue);
			boundaryEntity = boundary.AddComponent<Entity> ();
			boundary.AddComponent<BoundaryComponent> ();
			boundary.GetComponent<BoundaryComponent> ().direction = Directions.xMinus;
			boundary.GetComponent<MeshRenderer> ().material = Resources.Load ("Materials/Props/Boundaries") as Material;
			entityPool.Add (boundaryEntity, true);

			boundary = GameObject.CreatePrimitive (PrimitiveType.Cube);
			boundary.name = "BoundaryYPlus";
			boundary.transform.position = new Vector3 ((sizeValue / 2) - 0.5f, sizeValue - 0.5f, (sizeValue / 2) - 0.5f);
			boundary.transform.localScale = new Vector3 (sizeValue, 0.01f, sizeValue);
			boundaryEntity = boundary.AddComponent<Entity> ();
			boundary.AddComponent<BoundaryComponent> ();
			boundary.GetComponent<BoundaryComponent> ().direction = Directions.yPlus;
			boundary.GetComponent<MeshRenderer> ().material = Resources.Load ("Materials/Props/Boundaries") as Material;
			entityPool.Add (boundaryEntity, true);

			boundary = GameObject.CreatePrimitive (PrimitiveType.Cube);
			boundary.name = "BoundaryYMinus";
			boundary.transform.position = new Vector3 ((sizeValue / 2) - 0.5f, -0.5f, (sizeValue / 2) - 0.5f);
			boundary.transform.localScale = new Vector3 (sizeValue, 0.01f, sizeValue);
			boundaryEntity = boundary.AddComponent<Entity> ();
			boundary.AddComponent<BoundaryComponent> ();
			boundary.GetComponent<BoundaryComponent> ().direction = Directions.yMinus;
			boundary.GetComponent<MeshRenderer> ().material = Resources.Load ("Materials/Props/Boundaries") as Material;
			entityPool.Add (boundaryEntity, true);

			boundary = GameObject.CreatePrimitive (PrimitiveType.Cube);
			boundary.name = "BoundaryZPlus";
			boundary.transform.position = new Vector3 ((sizeValue / 2) - 0.5f, (sizeValue / 2) - 0.5f, sizeValue - 0.5f);
			boundary.transform.localScale = new Vector3 (sizeValue, sizeValue, 0.01f);
			boundaryEntity = boundary.AddComponent<Entity> ();
			boundary.AddComponent<BoundaryComponent> ();
			boundary.GetComponent<BoundaryComponent> ().direction = Directions.zPlus;
			boundary.GetComponent<MeshRenderer> ().material = Resources.Load ("Materials/Props/Boundaries") as Material;
			entityPool.Add (boundaryEntity, true);

			boundary = GameObject.CreatePrimitive (PrimitiveType.Cube);
			boundary.name = "BoundaryZMinus";
			boundary.transform.position = new Vector3 ((sizeValue / 2) - 0.5f, (sizeValue / 2) - 0.5f, -0.5f);
			boundary.transform.localScale = new Vector3 (sizeValue, sizeValue, 0.01f);
			boundaryEntity = boundary.AddComponent<Entity> ();
			boundary.AddComponent<BoundaryComponent> ();
			boundary.GetComponent<BoundaryComponent> ().direction = Directions.zMinus;
			boundary.GetComponent<MeshRenderer> ().material = Resources.Load ("Materials/Props/Boundaries") as Material;
			entityPool.Add (boundaryEntity, true);
		}

		//Setup Level from Setting
		for (int x=0; x<sizeValue; x++) {
			for (int y=0; y<sizeValue; y++) {
				for (int z=0; z<sizeValue; z++) {
					// Both settings are parsed again for every cell; the level index is shifted
					// down by one to match levelArray.
					int value = levelArray [int.Parse(SettingManager.DefaultManager ().GetSetting ("selectedGroupIndex")), int.Parse(SettingManager.DefaultManager ().GetSetting ("selectedLevelIndex")) - 1].blocks [x, y, z];
					// A zero cell is left empty.
					if (value != 0) {
						GameObject block;
						Entity blockEntity;
						block = GameObject.CreatePrimitive (PrimitiveType.Cube);
						block.tag = "Block";
						block.name = "Block";
						// The grid coordinates are used directly as world positions, which keeps
						// the blocks inside the walls built above.
						block.transform.position = new Vector3 (x, y, z);
						blockEntity = block.AddComponent<Entity> ();
						block.AddComponent<BlockComponent> ();
						block.GetComponent<BlockComponent> ().value = value;
						// Blocks with value 6 are made unmovable; every other nonzero value keeps
						// the component's default.
						if (value == 6) {
							block.GetComponent<BlockComponent> ().moveable = false;
						}
						entityPool.Add (blockEntity, true);
					}
				}
			}
		}
	}
}
