/*
 * Page subclass whose Update only defers to Page.Update, and whose Start is empty.
 */
using UnityEngine;

public class GamePage : Page
{
    private void Start()
    {
    }

    protected override void Update()
    {
        base.Update();
    }
}
