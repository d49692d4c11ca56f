// Stand-in for the NGUI kit: labels, sprites, event triggers, localized labels, EventDelegate and the touch state UICamera reports.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1;
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
}

/// <summary>Runs onClick when the button is tapped (the OnClick message).</summary>
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { EventDelegate.Execute(onClick); }
}

/// <summary>When enabled, sets its UILabel's text to the localized value of key.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;
	void OnEnable() { GetComponent<UILabel>().text = Localization.Get(key); }
}

public class EventDelegate
{
	public delegate void Callback();
	Callback callback;

	public EventDelegate(Callback call) { callback = call; }
	public void Execute() { callback?.Invoke(); }

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray())
			d.Execute();
	}
}

/// <summary>The touch now being handled; the host sets both while it sends a drag.</summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
}
