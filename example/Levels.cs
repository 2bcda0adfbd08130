/// <summary>
/// What the scenes set up for each of the 40 levels: a short loop over seven kinds of mission.
/// </summary>
public static class Levels
{
    public const int Plain = 0, Timed = 1, Delicate = 2, LogsAtNight = 3, Barrels = 4, Tow = 5, NoZone = 6;

    public static int Kind(int level)
    {
        return (level - 1) % 7;
    }

    /// <summary>
    /// The story car of a level; car7 is the tow truck.
    /// </summary>
    public static CarType StoryCar(int level)
    {
        return new[] { CarType.car1, CarType.car2, CarType.car3, CarType.car4, CarType.car5, CarType.car7, CarType.car6 }[Kind(level)];
    }
}
