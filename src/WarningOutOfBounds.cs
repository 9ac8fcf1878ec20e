/// <summary>
/// Adds nothing to Warning; only its type sets it apart.
/// </summary>
public class WarningOutOfBounds : Warning
{
}
