/// <summary>
/// Marks a player as normal, owner or captain.
/// </summary>
public enum TypePlayer
{
    normal, owner, captain
}
