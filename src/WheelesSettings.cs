/// <summary>
/// Plain data holder pairing a Wheeles value with a float connectedAnchor.
/// </summary>
public class WheelesSettings
{
	public Wheeles wheeles;
	public float connectedAnchor;
}
