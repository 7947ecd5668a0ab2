/*
 * Base for tutorial steps, where Next does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class TutorialType : MonoBehaviour
{
	virtual public void Next ()
	{
	}
}
