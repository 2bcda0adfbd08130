/// <summary>
/// The player's cars; PlayerData.Initialize makes one car per name.
/// </summary>
public enum CarType
{
    car1,
    car2,
    car3,
    car4,
    car5,
    car6,
    car7
}

/// <summary>
/// The game regimes. Mission and storyRegime are other names of Story, so every caller means the
/// same regime.
/// </summary>
public enum GameRegime
{
    Story,
    Career,
    Free,
    Mission = Story,
    storyRegime = Story
}

public enum LoseType
{
    crush,
    outOfTime,
    cargoCrush,
    drowned,
    lostCargo
}

public enum ItemType
{
    Default,
    No,
    LogDelivery,
    BarrelDelivery
}

public enum ColliderType
{
    Sphere
}

public enum ColliserSetType
{
    Exaclty,
    Lerger
}

public enum Wheeles
{
}
