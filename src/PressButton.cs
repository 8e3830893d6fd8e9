/*
 * Shows a pressure plate's pressed or released sprite, depending on whether an object with a
 * PlayerHelper is inside its trigger.
 */
using UnityEngine;

public class PressButton : MonoBehaviour
{
    public bool press;

    public Sprite[] sprite;

    private SpriteRenderer Sprite;

    public bool visible = true;
    void Start()
    {
        Sprite = GetComponent<SpriteRenderer>();
        if (!visible)
        {
            // A hidden plate still swaps sprites, but a clear colour keeps it unseen.
            Sprite.color = Color.clear;
        }
    }

    public void Update()
    {
        // sprite needs at least two entries: index 1 is pressed and 0 is released.
        Sprite.sprite = press ? sprite[1] : sprite[0];
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        press = false;
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        PlayerHelper playerHelper = collision.GetComponent<PlayerHelper>();
        // A Unity object converts to true only when the component exists, so anything without a
        // PlayerHelper resets press to false.
        press = playerHelper;
    }
}
