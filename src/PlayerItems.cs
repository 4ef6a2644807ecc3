/// <summary>
/// One entry of the skin catalogue; a value type, so PlayerManager can fill its array field by
/// field.
/// </summary>
public struct PlayerItems
{
    public Enums.PlayerSkin playerSkin;
    public int diamondPrice;
}
