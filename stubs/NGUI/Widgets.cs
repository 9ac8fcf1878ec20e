// Stand-in for the NGUI UI library: widgets keep what they would draw (text, sprite, texture, colour)
// and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize { get { return new Vector2(width, height); } }

	// Sizes the widget to its art; there is no art here.
	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIRoot : MonoBehaviour
{
}

// Sends OnClick to its object when its key goes down.
public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update()
	{
		if (Input.GetKeyDown(keyCode))
			gameObject.SendMessage("OnClick");
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans.GetComponentInParent<T>();
	}
}
