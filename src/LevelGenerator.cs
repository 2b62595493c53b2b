using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Builds a random board and writes it to level.txt as nested braces.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    private int dangers;
    private int[,,] level; // the game board
    private int cubeSize = 12; // X, Y, Z axis size of the board
    private int colorsMin = 3, colorsMax = 6; // min and max of colors needed
    private int setsOfThreesMin = 3, setsOfThreesMax = 8; // min max of sets needed by color
    /// <summary>
    /// Fills greys with value 6 and bombs with 7, colours use 1 to 5, and 0 means empty.
    /// </summary>
    private int greys = 36;

    // Start is called before the first frame update
    void Start()
    {
        // reset array
        level = new int[cubeSize, cubeSize, cubeSize];

        // add grey blocks
        for (int i = 0; i < greys; i++)
        {
            // Greys are placed first; every placement retries random cells until it finds an empty
            // one.
            IfClearFillIndex(6);
        }

        // colors and sets of three
        List<int> colorPicker = new List<int>();
        // Range on ints leaves out the max, and the limit is drawn again on each pass, so the
        // colour count varies.
        for (int i = 0; i < UnityEngine.Random.Range(colorsMin, colorsMax); i++)
        {
            // gets a color that wasnt used so far
            bool notSelected = true;
            int currentColorIndex = 1;
            while (notSelected)
            {
                // Only five colours exist, 1 to 5, so more than five colours would never finish
                // this loop.
                currentColorIndex = UnityEngine.Random.Range(1, 6);
                if (!colorPicker.Contains(currentColorIndex))
                {
                    colorPicker.Add(currentColorIndex);
                    notSelected = false;
                }
            }

            // how many sets of three of that color
            for (int s = 0; s < UnityEngine.Random.Range(setsOfThreesMin, setsOfThreesMax); s++)
            {
                // Three per set, so every colour count is a multiple of three and can be cleared
                // in full.
                for (int t = 0; t < 3; t++)
                {
                    IfClearFillIndex(currentColorIndex);
                }
            }
        }

        // dangers
        for (int i = 0; i < dangers; i++)
        {
            // dangers is never set here, so it stays 0 and no bombs are placed.
            IfClearFillIndex(7);
        }

        // save game board
        WriteArrayToFile(level, "level.txt", cubeSize);

    }

    /// <summary>
    /// Loops until it finds an empty cell; if the board has no empty cell left it never returns.
    /// </summary>
    public void IfClearFillIndex(int value)
    {
        bool notSelected = true;
        while (notSelected)
        {
            int x = UnityEngine.Random.Range(0, cubeSize);
            int y = UnityEngine.Random.Range(0, cubeSize);
            int z = UnityEngine.Random.Range(0, cubeSize);

            if (level[x, y, z] == 0)
            {
                level[x, y, z] = value;
                notSelected = false;
            }
        }
    }

    /// <summary>
    /// Output looks like a C# nested array, such as "{ {{0, 6}, {1, 0}}, ... }" for size 2.
    /// </summary>
    public void WriteArrayToFile(int[,,] array, string fileName, int arraySize)
    {
        string text = "{ ";

        for (int i = 0; i < arraySize; i++)
        {
            text += "{";
            for (int j = 0; j < arraySize; j++)
            {
                text += "{";
                for (int k = 0; k < arraySize; k++)
                {
                    text += array[i, j, k];

                    if (k != arraySize - 1)
                    {
                        text += ", ";
                    }
                }
                text += "}";

                if (j != arraySize - 1)
                {
                    text += ", ";
                }

            }
            text += "}";

            if (i != arraySize - 1)
            {
                text += ", ";
            }

        }
        text += " }";
        File.WriteAllText(fileName, text);
    }
}
