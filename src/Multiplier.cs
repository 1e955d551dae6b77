/// <summary>
/// An empty class; the multiplier arrays hold instances of it that carry no data.
/// </summary>
public class Multiplier
{
}
