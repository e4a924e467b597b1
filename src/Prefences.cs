/// <summary>
/// The fields are static, so their values outlive scene loads. The tests reset them in their
/// constructor.
/// </summary>
public class Prefences
{
    public static bool IsVideoOff;
    public static (string package_name, string title) MyVideoInfo;
}
