using System;

/// <summary>
/// The time by the server's clock, once the server has told it.
/// </summary>
public static class AppDateTime
{
	private static TimeSpan _serverOffset;
	private static bool _validated;

	public static bool Validated { get { return _validated; } }

	public static DateTime UtcNow { get { return DateTime.UtcNow + _serverOffset; } }

	public static void Validate(DateTime serverUtcNow)
	{
		_serverOffset = serverUtcNow - DateTime.UtcNow;
		_validated = true;
	}
}
