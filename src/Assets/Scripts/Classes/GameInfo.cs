/// <summary>
/// Holds one shared static flag and has no logic of its own.
/// </summary>
public static class GameInfo
{
    public static bool isFirst;
}
