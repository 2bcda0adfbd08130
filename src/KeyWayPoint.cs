/// <summary>
/// A WayPoint that also carries a public string field named name.
/// </summary>
public class KeyWayPoint : WayPoint
{
    public string name;
}
