/// <summary>
/// Shared static state: a video flag and its game's package name and title.
/// </summary>
public class Prefences
{
    public static bool IsVideoOn;
    public static (string package_name, string title) MyVideoInfo;
}
