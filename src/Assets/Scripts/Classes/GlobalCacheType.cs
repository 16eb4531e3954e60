/// <summary>
/// Tags cache entries; TaskSystem.Reset reactivates only ObstacleCar entries.
/// </summary>
public enum GlobalCacheType
{
    ObstacleCar = 0,
    GameData
}
