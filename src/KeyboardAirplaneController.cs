/// <summary>
/// Adds no members; it behaves as the AirplaneController it derives from.
/// </summary>
public class KeyboardAirplaneController : AirplaneController
{
}
