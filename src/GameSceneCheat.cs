/*
 * Runs one puzzle level. It reads the board size from settings, counts the movable blocks, and
 * answers each edge click by sliding every movable block as far as it can toward the clicked side.
 * Each click rebuilds the occupancy grid blockArray from scratch, and blocks claim cells in an
 * order sorted toward the target wall. Block components report when movement starts and ends; when
 * the moving counter returns to zero, explosions are applied first and then runs of three or more
 * equal values are matched. Each destroyed block lowers the block count, and reaching zero records
 * the win in settings and achievements.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameSceneCheat : MonoBehaviour {
    // sounds
    public AudioClip moveSound, matchSound, winSound, explodeSound;

    // public
    public float cubeSize;
    /// <summary>
    /// Occupancy grid indexed by truncated world position. A cell holds the block that rests there
    /// after the current move, or null when it is empty or was cleared by an explosion.
    /// </summary>
    public GameObject[,,] blockArray;
    /// <summary>
    /// Blocks in the order the last click processed them. CheckExplosions walks this list, so it
    /// follows the latest OrderBlocksList call.
    /// </summary>
    public List<GameObject> blockList = new List<GameObject>();
    /// <summary>
    /// Scratch list that one CheckMatchesNeighbour walk fills with one run; CheckMatches replaces
    /// it after every check.
    /// </summary>
    public List<GameObject> matchedList = new List<GameObject>();

    public int blocks; // how many blocks are in the scene 
    /// <summary>
    /// Raised by OnMovementStart_Block and lowered by OnMovementDone_Block; while it is above zero,
    /// edge clicks are ignored and matching waits.
    /// </summary>
    public int movingBlocks; // how many blocks are currently moving
    public int moves; // how many moves has the player made
    public bool won; // did the player win the level
    private bool lastLevelWon; // did the player win level 12 of group 9 or of group 11, the last one
    /// <summary>
    /// Set only by the how-to panel buttons; it stops new moves but not blocks already in motion.
    /// </summary>
    private bool pause;

    public GameObject wonPanel; // reference to the win panel
    public GameObject howToPanel; // reference to the how to panel

    // private
    private Vector3 maxValues, minValues; // the start and end points of the board X, Y, Z axis
    public GameObject cameraTarget; // target of the main camera

    private float fadeSpeed = 1.0f;

    protected void Start() {
        // initiate some variables
        cubeSize = float.Parse(SettingManager.DefaultManager().GetSetting("selectedLevelSize"));
        // Centers the camera target on the board. Block indices run from 0 to cubeSize - 1, so
        // cubeSize 5 puts the target at 2, the middle index, and cubeSize 4 puts it at 1.5.
        cameraTarget.transform.position = new Vector3(cubeSize / 2 - .5f, cubeSize / 2 - .5f, cubeSize / 2 - .5f);
        blockArray = new GameObject[(int)cubeSize, (int)cubeSize, (int)cubeSize];
        minValues = new Vector3(0.0f, 0.0f, 0.0f);
        // Inclusive bounds for sliding: a block sitting at maxValues on an axis cannot move
        // further in the plus direction, and one at minValues cannot move further in the minus
        // direction.
        maxValues = new Vector3(cubeSize - 1.0f, cubeSize - 1.0f, cubeSize - 1.0f);

        // count the blocks that can be cleared
        blocks = GameObject.FindGameObjectsWithTag("Block").Length;
        // Immovable blocks are subtracted because only movable ones count toward the win; 20
        // tagged blocks with 4 immovable ones leave blocks at 16.
        foreach (GameObject block in GameObject.FindGameObjectsWithTag("Block")) {
            if (!block.GetComponent<BlockComponent>().moveable) {
                blocks--;
            }
        }

        // register the observers
        NotificationManager.DefaultManager().AddObserver("OnClickBoundariesEdge", this);
        // Each name registered here matches a public handler method in this class.
        NotificationManager.DefaultManager().AddObserver("OnMovementDone_Block", this);
        NotificationManager.DefaultManager().AddObserver("OnMovementStart_Block", this);
        NotificationManager.DefaultManager().AddObserver("OnDestroy_Block", this);

        // post notification to change camera
        NotificationManager.DefaultManager().PostNotification("SetCamera", this);
    }

    protected void Update() {

    }

    /// <summary>
    /// Ignored while any block is still moving, after a win, or while the how-to panel is open, so
    /// a move always starts from a settled board.
    /// </summary>
    public void OnClickBoundariesEdge(Notification notification) {
        if (movingBlocks == 0 && !won && !pause) {
            moves += 1;
            GameObject.Find("TextMovesCounter").GetComponent<Text>().text = "Moves: " + moves;

            // reorder blocks list based on the click direction
            OrderBlocksList(notification);

            // re init blockArray
            blockArray = new GameObject[(int)cubeSize, (int)cubeSize, (int)cubeSize];

            // try move blocks
            foreach (GameObject block in blockList) {
                // The direction is the notification message, compared against Directions names.
                // Each block starts from its current transform position and sees only the cells
                // claimed by blocks handled before it.
                TryMoveBlock(block, notification.message, block.transform.position);
            }
        }
    }

    /// <summary>
    /// The move sound plays only for the first block to start, so one click sounds once however
    /// many blocks move.
    /// </summary>
    public void OnMovementStart_Block(Notification notification) {
        if (movingBlocks == 0) {
            PlayMoveSound();
        }
        movingBlocks += 1;
    }

    /// <summary>
    /// Matching runs only when the last moving block reports done, so runs are checked against the
    /// settled grid.
    /// </summary>
    public void OnMovementDone_Block(Notification notification) {
        movingBlocks -= 1;

        if (movingBlocks == 0) {
            CheckMatches();
        }
    }

    public void OnDestroy_Block(Notification notification) {
        blocks -= 1;

        if (blocks == 0) {
            // you win!

            // freezy freeze time
            won = true;

            // sound yeah
            PlayWinSound();

            // show you won!
            Invoke("ShowWinPanel", 1.0f);



            // achievements stuff
            string achieveSuffix = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int selectedGroupIndex = int.Parse(SettingManager.DefaultManager().GetSetting("selectedGroupIndex"));
            int selectedLevelIndex = int.Parse(SettingManager.DefaultManager().GetSetting("selectedLevelIndex"));
            // The group index picks a letter from achieveSuffix, so group 0, level 3 gives the key
            // clear-level-A-3; both indices arrive from settings as strings.
            string levelCleared = "clear-level-" + achieveSuffix[selectedGroupIndex] + "-" + (selectedLevelIndex);
            AchievementManager.DefaultManager().AddAchievement(levelCleared, 1);

            // Level 12 is the last in a group. Below it, the next level's access key is set; for
            // example group 1, level 4 unlocks access-level-B-5 and stores 5 as
            // selectedLevelIndex.
            if (selectedLevelIndex != 12) {
                string nextLevelUnlocked = "access-level-" + achieveSuffix[selectedGroupIndex] + "-" + (selectedLevelIndex + 1);
                AchievementManager.DefaultManager().AddAchievement(nextLevelUnlocked, 1);

                // updates selected level
                SettingManager.DefaultManager().UpdateSetting("selectedLevelIndex", (selectedLevelIndex + 1) + "");
            } else {
                // platinum
                Steam.UnlockAchivement("NEW_ACHIEVEMENT_1_" + int.Parse(SettingManager.DefaultManager().GetSetting("selectedGroupIndex")));

                // Group 9 is treated as the last, and group 11 has no next; others move on to level 1
                // of the next group.
                lastLevelWon = selectedGroupIndex == 9 || selectedGroupIndex == 11;
                if (!lastLevelWon) {
                    // updates selected level
                    SettingManager.DefaultManager().UpdateSetting("selectedGroupIndex", (selectedGroupIndex + 1) + "");
                    SettingManager.DefaultManager().UpdateSetting("selectedLevelIndex", 1 + "");
                }
            }

            // Saved once after every update above, so the cleared key and any unlock are written
            // together.
            AchievementManager.DefaultManager().SaveAchievements();
        }
    }

    /// <summary>
    /// Called by name through Invoke one second after the win, so the method name must stay in step
    /// with that string.
    /// </summary>
    public void ShowWinPanel() {
        wonPanel.SetActive(true);
    }

    /// <summary>
    /// Sorts ascending on the clicked axis and reverses the list for plus directions, so blocks
    /// closest to the destination wall come first; for xPlus, blocks at x 1 and x 2 are ordered 2,
    /// then 1. A message that matches no direction leaves blockList unchanged.
    /// </summary>
    private void OrderBlocksList(Notification notification) {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");

        if (notification.message == Directions.xPlus.ToString()) {
            blockList = blocks.OrderBy(block => block.transform.position.x).ToList();

            // inverts order
            blockList.Reverse();
        } else if (notification.message == Directions.xMinus.ToString()) {
            blockList = blocks.OrderBy(block => block.transform.position.x).ToList();
        } else if (notification.message == Directions.yPlus.ToString()) {
            blockList = blocks.OrderBy(block => block.transform.position.y).ToList();
            blockList.Reverse();
        } else if (notification.message == Directions.yMinus.ToString()) {
            blockList = blocks.OrderBy(block => block.transform.position.y).ToList();
        } else if (notification.message == Directions.zPlus.ToString()) {
            blockList = blocks.OrderBy(block => block.transform.position.z).ToList();
            blockList.Reverse();
        } else if (notification.message == Directions.zMinus.ToString()) {
            blockList = blocks.OrderBy(block => block.transform.position.z).ToList();
        }
    }

    /// <summary>
    /// Recursive slide. The block steps one cell at a time while the next cell on the axis is
    /// inside the bounds and null. Where it stops, the cell is marked with the block and
    /// MoveTowards receives that final position. For example, for xPlus with cubeSize 4 and x 3
    /// occupied, a block at x 1 steps to 2, finds 3 filled, and stops at 2.
    /// </summary>
    public void TryMoveBlock(GameObject block, string direction, Vector3 currentPosition) {
        if (block.GetComponent<BlockComponent>().moveable) {
            blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = null;

            // The six branches differ only in axis and sign. Each one ends by writing the block
            // into its stopping cell, so later blocks in the list treat that cell as filled.
            if (direction == Directions.xPlus.ToString()) {
                if (currentPosition.x < maxValues.x) {
                    if (blockArray[(int)currentPosition.x + 1, (int)currentPosition.y, (int)currentPosition.z] == null)
                        TryMoveBlock(block, direction, currentPosition + Vector3.right);
                    else {
                        blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                        block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                    }
                } else {
                    blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                    block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                }
            } else if (direction == Directions.xMinus.ToString()) {
                if (currentPosition.x > minValues.x) {
                    if (blockArray[(int)currentPosition.x - 1, (int)currentPosition.y, (int)currentPosition.z] == null)
                        TryMoveBlock(block, direction, currentPosition + Vector3.left);
                    else {
                        blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                        block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                    }
                } else {
                    blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                    block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                }
            } else if (direction == Directions.yPlus.ToString()) {
                if (currentPosition.y < maxValues.y) {
                    if (blockArray[(int)currentPosition.x, (int)currentPosition.y + 1, (int)currentPosition.z] == null)
                        TryMoveBlock(block, direction, currentPosition + Vector3.up);
                    else {
                        blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                        block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                    }
                } else {
                    blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                    block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                }
            } else if (direction == Directions.yMinus.ToString()) {
                if (currentPosition.y > minValues.y) {
                    if (blockArray[(int)currentPosition.x, (int)currentPosition.y - 1, (int)currentPosition.z] == null)
                        TryMoveBlock(block, direction, currentPosition + Vector3.down);
                    else {
                        blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                        block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                    }
                } else {
                    blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                    block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                }
            } else if (direction == Directions.zPlus.ToString()) {
                if (currentPosition.z < maxValues.z) {
                    if (blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z + 1] == null)
                        TryMoveBlock(block, direction, currentPosition + Vector3.forward);
                    else {
                        blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                        block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                    }
                } else {
                    blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                    block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                }
            } else if (direction == Directions.zMinus.ToString()) {
                if (currentPosition.z > minValues.z) {
                    if (blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z - 1] == null)
                        TryMoveBlock(block, direction, currentPosition + Vector3.back);
                    else {
                        blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                        block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                    }
                } else {
                    blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
                    block.GetComponent<BlockComponent>().MoveTowards(currentPosition);
                }
            }
        } else {
            // An immovable block keeps its place and occupies its cell, which stops any block
            // handled after it.
            blockArray[(int)currentPosition.x, (int)currentPosition.y, (int)currentPosition.z] = block;
        }
    }

    /*
     * gambiarra code ahead...
     */
    public void CheckMatches() {
        // Explosions run first and null the cells they clear, so the run scan below skips those
        // blocks.
        CheckExplosions();

        // check neighbours
        for (int x = 0; x < cubeSize; x++) {
            for (int y = 0; y < cubeSize; y++) {
                for (int z = 0; z < cubeSize; z++) {

                    if ((x < cubeSize - 2) && (blockArray[x, y, z] != null)) {
                        CheckMatchesNeighbourX(x, y, z);

                        // Runs shorter than three are discarded; a run covering x 1 through 3
                        // marks all three blocks Matched.
                        if (matchedList.Count >= 3) {
                            PlayMatchSound();

                            // lock method so cant be called anymore, or else lag
                            foreach (GameObject block in matchedList)
                                block.GetComponent<BlockComponent>().Matched();
                        }

                        matchedList = new List<GameObject>();
                    }

                    // The y and z checks repeat the same steps from the same start cell, so one
                    // block can belong to runs on several axes.
                    if ((y < cubeSize - 2) && (blockArray[x, y, z] != null)) {
                        CheckMatchesNeighbourY(x, y, z);

                        if (matchedList.Count >= 3) {
                            PlayMatchSound();

                            // lock method so cant be called anymore, or else lag
                            foreach (GameObject block in matchedList)
                                block.GetComponent<BlockComponent>().Matched();
                        }

                        matchedList = new List<GameObject>();
                    }

                    if ((z < cubeSize - 2) && (blockArray[x, y, z] != null)) {
                        CheckMatchesNeighbourZ(x, y, z);

                        if (matchedList.Count >= 3) {
                            PlayMatchSound();

                            // lock method so cant be called anymore, or else lag
                            foreach (GameObject block in matchedList)
                                block.GetComponent<BlockComponent>().Matched();
                        }

                        matchedList = new List<GameObject>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each block with value 7 clears the 3 by 3 by 3 cube around its targetPosition, itself
    /// included. Cells outside 0 to cubeSize - 1 are skipped, so a value-7 block at corner 0,0,0
    /// touches only 8 cells. The explode sound plays once per value-7 block.
    /// </summary>
    public void CheckExplosions() {
        foreach (GameObject block in blockList) {
            int value = block.GetComponent<BlockComponent>().value;

            if (value == 7) {
                // shh boom
                PlayExplodeSound();

                // axes
                for (int x = -1; x <= 1; x++) {
                    for (int y = -1; y <= 1; y++) {
                        for (int z = -1; z <= 1; z++) {
                            // put this one is array, so it can be checked if null
                            int xx = (int)block.GetComponent<BlockComponent>().targetPosition.x + x;
                            int yy = (int)block.GetComponent<BlockComponent>().targetPosition.y + y;
                            int zz = (int)block.GetComponent<BlockComponent>().targetPosition.z + z;

                            if (xx >= 0 && xx <= (cubeSize - 1.0f) &&
                                yy >= 0 && yy <= (cubeSize - 1.0f) &&
                                zz >= 0 && zz <= (cubeSize - 1.0f)) {
                                // explodes
                                if (blockArray[xx, yy, zz] != null) {
                                    blockArray[xx, yy, zz].GetComponent<BlockComponent>().Matched();

                                    // marked as null, so i can run block check and it ignore this one
                                    blockArray[xx, yy, zz] = null;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks forward along +x while the next cell holds the same value, then adds each cell on the
    /// way back. matchedList therefore ends up with the whole run from the start cell, farthest
    /// block first: at x 0 with values 2, 2, 2, 5 it adds x 2, then 1, then 0. The start cell must
    /// be non-null.
    /// </summary>
    public void CheckMatchesNeighbourX(int x, int y, int z) {
        if (x < cubeSize - 1 &&
            blockArray[x + 1, y, z] != null &&
            blockArray[x + 1, y, z].GetComponent<BlockComponent>().value == blockArray[x, y, z].GetComponent<BlockComponent>().value) {
            CheckMatchesNeighbourX(x + 1, y, z);
        }

        matchedList.Add(blockArray[x, y, z]);
    }

    /// <summary>
    /// Same walk as the x version, along +y; the z version below does the same along +z.
    /// </summary>
    public void CheckMatchesNeighbourY(int x, int y, int z) {
        if (y < cubeSize - 1 &&
            blockArray[x, y + 1, z] != null &&
            blockArray[x, y + 1, z].GetComponent<BlockComponent>().value == blockArray[x, y, z].GetComponent<BlockComponent>().value) {
            CheckMatchesNeighbourY(x, y + 1, z);
        }

        matchedList.Add(blockArray[x, y, z]);
    }

    public void CheckMatchesNeighbourZ(int x, int y, int z) {
        if (z < cubeSize - 1 &&
            blockArray[x, y, z + 1] != null &&
            blockArray[x, y, z + 1].GetComponent<BlockComponent>().value == blockArray[x, y, z].GetComponent<BlockComponent>().value) {
            CheckMatchesNeighbourZ(x, y, z + 1);
        }

        matchedList.Add(blockArray[x, y, z]);
    }

    // sounds shit
    public void PlayMoveSound() {
        // All four sound methods share one AudioSource, so a new clip replaces whatever is
        // playing. They play only when the setting is exactly the string true.
        if (SettingManager.DefaultManager().GetSetting("soundeffects-play") == "true") {
            GetComponent<AudioSource>().clip = moveSound;
            GetComponent<AudioSource>().Play();
        }
    }

    public void PlayMatchSound() {
        if (SettingManager.DefaultManager().GetSetting("soundeffects-play") == "true") {
            GetComponent<AudioSource>().clip = matchSound;
            GetComponent<AudioSource>().Play();
        }
    }

    public void PlayWinSound() {
        if (SettingManager.DefaultManager().GetSetting("soundeffects-play") == "true") {
            GetComponent<AudioSource>().clip = winSound;
            GetComponent<AudioSource>().Play();
        }
    }

    public void PlayExplodeSound() {
        if (SettingManager.DefaultManager().GetSetting("soundeffects-play") == "true") {
            GetComponent<AudioSource>().clip = explodeSound;
            GetComponent<AudioSource>().Play();
        }
    }

    public void OnButtonHowToClick() {
        // OnButtonHowToCloseClick is the only place that clears this flag.
        pause = true;
        howToPanel.SetActive(true);
    }

    public void OnButtonHowToCloseClick() {
        pause = false;
        howToPanel.SetActive(false);
    }

    public void OnButtonRestartClick() {
        SceneManager.SwitchScene("GameScene");
    }

    public void OnButtonNextLevelClick() {
        // Only a win of the last level leads back to the main menu; every other case reloads the
        // game scene with the settings the win stored.
        if (lastLevelWon) {
            SceneManager.SwitchScene("MainMenuScene");
        } else {
            SceneManager.SwitchScene("GameScene");
        }
    }

    public void OnButtonMainMenuClick() {
        SceneManager.SwitchScene("MainMenuScene");
    }
}
