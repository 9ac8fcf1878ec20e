/// <summary>
/// The level App.PlayLevel last started.
/// </summary>
public class PlayedLevelInfo
{
	private LevelData _level;

	public PlayedLevelInfo(LevelData level)
	{
		_level = level;
	}

	public LevelData Level { get { return _level; } }
}
