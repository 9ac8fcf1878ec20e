/// <summary>
/// Adds no members, so it behaves exactly as AirplaneController while being its own component type.
/// </summary>
public class ArcadeAirplaneController : AirplaneController
{
}
