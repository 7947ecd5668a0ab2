/*
 * Gives a button a pressed look by moving its shadow to depth newDepth while it is held and
 * restoring the depth stored in Awake afterwards. Colours are dimmed only on drag-over and are
 * restored on release.
 */
using UnityEngine;

public class ButtonEffect2 : MonoBehaviour
{
	public Transform parentObject;
	public UISprite shadow;
	/// <summary>
	/// Depth given to the shadow while the button is held.
	/// </summary>
	public int newDepth = 1;

	private UIWidget widget;
	private UIWidget widgetParent;

	private bool press = false;
	private Color oldColor;
	private Color oldColorParent;
	private int oldDepth;

	void Awake()
	{
		widget = gameObject.GetComponent<UIWidget>();
		oldColor = widget.color;

		if(parentObject != null)
		{
			widgetParent = parentObject.gameObject.GetComponent<UIWidget>();
			oldColorParent = widgetParent.color;
		}

		var eventTrigger = gameObject.GetComponent<UIEventTrigger>();
		
		var onPress = new EventDelegate();
		onPress.Set(this, "OnButtonPress");
		eventTrigger.onPress.Add(onPress);

		var onDragOver = new EventDelegate();
		onDragOver.Set(this, "OnButtonDragOver");
		eventTrigger.onDragOver.Add(onDragOver);

		var onDragOut = new EventDelegate();
		onDragOut.Set(this, "OnButtonDragOut");
		eventTrigger.onDragOut.Add(onDragOut);

		var onRelease = new EventDelegate();
		onRelease.Set(this, "OnButtonRelease");
		eventTrigger.onRelease.Add(onRelease);

		// Shadow is read here without a null check, so it must be assigned even though the later
		// handlers test it.
		oldDepth = shadow.depth;
	}

	void OnButtonPress()
	{
		// Press changes only the depth, and the dimmed colour appears only after a drag-over.
		press = true;
		
		if(shadow)
		shadow.depth = newDepth;
	}

	void OnButtonDragOver()
	{
		if(press == true)
		{
			if(shadow)
			shadow.depth = newDepth;

			// Example: a white (1,1,1,1) widget becomes (0.8,0.8,0.8,0.8), and its alpha is then
			// set back to 1.
			widget.color = oldColor * 0.8f;
			widget.alpha = oldColor.a;
			
			if(widgetParent != null)
			{
				widgetParent.color = oldColorParent * 0.8f;
				widgetParent.alpha = oldColorParent.a;
			}
		}
	}

	/// <summary>
	/// Only the depth is restored here; colours dimmed by a drag-over come back on release.
	/// </summary>
	void OnButtonDragOut()
	{
		if(press == true)
		{
			if(shadow)
			shadow.depth = oldDepth;
		}
	}

	void OnButtonRelease()
	{
		if(shadow)
		shadow.depth = oldDepth;

		widget.color = oldColor;

		if(widgetParent != null)
		{
			widgetParent.color = oldColorParent;
		}
		
		press = false;
	}
}
