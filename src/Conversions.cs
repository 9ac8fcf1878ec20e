/// <summary>
/// Factor from meters to feet: 100 m times it is about 328 ft.
/// </summary>
public static class Conversions
{
	public const float MetersToFeet = 3.28084f;
}
