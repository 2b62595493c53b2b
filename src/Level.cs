using UnityEngine;

/// <summary>
/// Holds one board as a three-dimensional grid of integer cell values.
/// </summary>
public class Level
{
    public Level(int[,,] blocks)
    {
        this.blocks = blocks;
    }

    public int[,,] blocks;
}
