using UnityEngine;

/// <summary>
/// Holds a scene's screens as its children, shown or not.
/// </summary>
public class ScreenController : MonoBehaviour
{
	public T GetScreen<T>() where T : UIScreen
	{
		T[] screens = GetComponentsInChildren<T>(true);
		return screens.Length > 0 ? screens[0] : null;
	}
}
