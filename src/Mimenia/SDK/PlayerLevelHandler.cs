/*
 * A callback taking a player, the same shape as Player.OnLevelUp.
 */
namespace Mimenia.SDK
{
    public delegate void PlayerLevelHandler(Player player);
}
