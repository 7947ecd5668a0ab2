/*
 * Gives a button a pressed look. On press, or on a drag back over it, the widget and optional
 * parent are dimmed and the shadow is hidden. On drag out or release, the colours captured in
 * Awake come back.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour
{
	public Transform parentObject;
	public GameObject shadow;

	private UIWidget widget;
	private UIWidget widgetParent;

	private bool press = false;
	private Color oldColor;
	private Color oldColorParent;
	
	void Awake()
	{
		// The UIWidget and UIEventTrigger must be on this same object. Colours are captured once
		// here, so any later colour change is overwritten on release.
		widget = gameObject.GetComponent<UIWidget>();
		oldColor = widget.color;

		if(parentObject != null)
		{
			widgetParent = parentObject.gameObject.GetComponent<UIWidget>();
			oldColorParent = widgetParent.color;
		}

		var eventTrigger = gameObject.GetComponent<UIEventTrigger>();

		var onPress = new EventDelegate();
		// Handlers are bound by method name, so renaming these methods breaks the binding.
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
	}

	void OnButtonPress()
	{
		press = true;

		if(shadow)
		shadow.SetActive(false);
		
		// Alpha is put back to its start value, because scaling the colour by 0.8 also scales it.
		widget.color = oldColor * 0.8f;
		widget.alpha = oldColor.a;

		if(widgetParent != null)
		{
			widgetParent.color = oldColorParent * 0.8f;
			widgetParent.alpha = oldColorParent.a;
		}
	}

	void OnButtonDragOver()
	{
		// Only a drag back over a button that is still held dims it again.
		if(press == true)
		{
			if(shadow)
			shadow.SetActive(false);
			
			widget.color = oldColor * 0.8f;
			widget.alpha = oldColor.a;

			if(widgetParent != null)
			{
				widgetParent.color = oldColorParent * 0.8f;
				widgetParent.alpha = oldColorParent.a;
			}
		}
	}

	void OnButtonDragOut()
	{
		if(press == true)
		{
			if(shadow)
			shadow.SetActive(true);

			widget.color = oldColor;

			if(widgetParent != null)
			{
				widgetParent.color = oldColorParent;
			}
		}
	}

	void OnButtonRelease()
	{
		// This runs even without a press, so restoring is unconditional and press is cleared last.
		if(shadow)
		shadow.SetActive(true);
		
		widget.color = oldColor;

		if(widgetParent != null)
		{
			widgetParent.color = oldColorParent;
		}

		press = false;
	}
}
