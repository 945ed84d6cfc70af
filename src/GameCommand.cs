/*
 * Holds the command-name strings for touch, bomb and miner-click commands.
 */
using UnityEngine;

public class GameCommand
{
    public const string TOUCH = "cmd.touch";
    public const string BOMB = "cmd.bomb";
    public const string MINER_CLICK = "cmd.miner_click";
}
