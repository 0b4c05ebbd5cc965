/// <summary>
/// 
/// Teleport Pool
/// 
/// </summary>
public class PlayerTeleportPool : Pool<PlayerITemTeleport>
{

}
