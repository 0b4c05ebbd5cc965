/// <summary>
/// 
/// Electricity Light Pool
/// 
/// </summary>
public class PlayerLightItemPool : Pool<PlayerItemLight>
{

}
