/// <summary>
/// 
/// Point Pool
/// 
/// </summary>
public class PointPool : Pool<Fish>
{

}
