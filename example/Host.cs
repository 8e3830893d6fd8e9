using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part that scripts don't do: contacts between objects and frames run until
/// something is seen.
/// </summary>
public static class Host
{
    /// <summary>
    /// Delivers a contact to both objects, as Unity's physics would: a trigger when either collider
    /// is one, else a collision, and nothing when either collider is off or either object inactive.
    /// phase is "Enter", "Stay" or "Exit".
    /// </summary>
    public static void Touch(GameObject a, GameObject b, string phase = "Enter")
    {
        if (!Live(a) || !Live(b)) return;
        Contact(a, b, phase);
        Contact(b, a, phase);
    }

    static bool Live(GameObject g) => g.activeInHierarchy && g.GetComponent<Collider2D>().enabled;

    static void Contact(GameObject to, GameObject other, string phase)
    {
        Collider2D collider = other.GetComponent<Collider2D>();
        if (collider.isTrigger || to.GetComponent<Collider2D>().isTrigger)
            to.SendMessage("OnTrigger" + phase + "2D", collider);
        else
            to.SendMessage("OnCollision" + phase + "2D", new Collision2D(other));
    }

    /// <summary>
    /// Runs frames until done says so, failing after maxFrames.
    /// </summary>
    public static void RunUntil(Func<bool> done, int maxFrames = 1000)
    {
        for (int i = 0; !done(); i++)
        {
            if (i == maxFrames) throw new TimeoutException("Nothing came after " + maxFrames + " frames");
            Engine.Step();
        }
    }

    /// <summary>
    /// What the player reads on the named text.
    /// </summary>
    public static string Read(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f) Engine.Step();
    }
}

/// <summary>
/// The host's animation system: when the animator's bool turns on, its clip plays and the clip's
/// events are sent to the object.
/// </summary>
public class HostAnimation : MonoBehaviour
{
    public string Clip;
    public string[] Events;
    bool playing;

    void Update()
    {
        bool on = GetComponent<Animator>().GetBool(Clip);
        if (on && !playing)
        {
            foreach (string e in Events) SendMessage(e);
        }
        playing = on;
    }
}
