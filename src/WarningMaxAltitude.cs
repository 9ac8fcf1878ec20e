/// <summary>
/// Adds nothing to Warning; only its type sets it apart.
/// </summary>
public class WarningMaxAltitude : Warning
{
}
