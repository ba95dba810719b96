/*
 * The kinds of traffic car kept in the object cache.
 */
public enum ResourceName
{
    ClosedCar = 1,
    PickupCar,
    FreightCar,
    FireTruckCar,
    PikaCar,
    SchoolBus = 6
}
