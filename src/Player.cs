/*
 * Player slots with explicit values: None 0, PlayerOne 1, PlayerTwo 2.
 */
using Doozy.Engine;

public enum Player
{
    None       = 0,
    PlayerOne  = 1,
    PlayerTwo  = 2
}
