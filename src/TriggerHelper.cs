/// <summary>
/// Raises ResultEvent the first time its condition holds, and not again until Reset.
/// </summary>
public class TriggerHelper
{
	public System.Action ResultEvent;

	public bool Activated { get; private set; }

	public void CheckCondition(bool condition)
	{
		if (!condition || Activated)
			return;
		Activated = true;
		if (ResultEvent != null)
			ResultEvent();
	}

	public void Reset()
	{
		Activated = false;
	}
}
