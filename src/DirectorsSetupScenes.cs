using UnityEngine;

public partial class DirectorsSetup : MonoBehaviour {

	// Runs the director of the scene being loaded; Awake comes before any Start of the scene.
	void Awake () {
		switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name) {
		case "SplashScene":
			InitiateSplashSceneDirector ();
			break;
		case "MainMenuScene":
			InitiateMainMenuSceneDirector ();
			break;
		case "GameScene":
			InitiateGameSceneDirector ();
			break;
		}
	}

	// Placeholder boards, edge group + 3: each set of three is a staircase in its own z plane,
	// which one yMinus click lines up. Odd levels add a grey in the top corner, and boards of edge
	// 6 or more a bomb under it in every third level, clear of the sets.
	public void PopulateLevelArray () {
		for (int group = 0; group < 12; group++) {
			for (int level = 0; level < 12; level++) {
				int size = group + 3;
				int[,,] blocks = new int[size, size, size];
				for (int set = 0; set <= level % (size - 1); set++) {
					for (int step = 0; step < 3; step++) {
						blocks [step, step, set] = 1 + (set + level) % 5;
					}
				}
				if (level % 2 == 1) {
					blocks [size - 1, size - 1, size - 1] = 6;
				}
				if (size >= 6 && level % 3 == 0) {
					blocks [size - 1, size - 2, size - 1] = 7;
				}
				levelArray [group, level] = new Level (blocks);
			}
		}
	}
}
