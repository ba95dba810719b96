/*
 * The groups of cached objects GlobalCacheSys clears together.
 */
public enum GlobalCacheType
{
    TemporaryCache,
    ObstacleCar
}
