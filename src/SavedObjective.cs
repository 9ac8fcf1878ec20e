/// <summary>
/// A free-flight objective kept across a level load, to be restored at the spot it was taken from.
/// </summary>
[System.Serializable]
public class SavedObjective
{
	public string _from;
	public string _to;
	public int _reward;
	public int _passengers;
	public float _time;
}
