/*
 * A trigger that, on player contact, shows `text` on the shared message panel for `timeDestroy`
 * seconds.
 */
using UnityEngine;

public class Helps : Subject
{
    [TextArea]
    public string text;
    private TextForPlayer txt;
    public float timeDestroy = 2;
    private void Start()
    {
        txt = FindObjectOfType<TextForPlayer>();
    }
    /// <summary>
    /// This does not call the base `Take`, so the object stays and can show again on each contact.
    /// </summary>
    public override void Take(PlayerHelper player)
    {
        txt.PrintText(text, timeDestroy);
    }
}
