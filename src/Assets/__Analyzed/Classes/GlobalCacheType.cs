public enum GlobalCacheType
{
    ObstacleCar = 0
}
