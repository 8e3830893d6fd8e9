/*
 * Trigger hazard that either kills any touching player body or, when target is set, acts as a
 * one-shot button. The button frees target's Y movement so it falls, disables its own collider and
 * swaps to the pressed sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class Blade : Enemy
{
    public bool NoVis;
    public Rigidbody2D target;
    public SpriteRenderer sprite;
    public Sprite buttonDown;
    public Sprite buttonUp;

    private void Start()
    {
        if (sprite)
        {
            sprite.sprite = buttonUp;
            if (NoVis)
            {
                // NoVis hides the button by making its colour fully transparent.
                sprite.color = Vector4.zero;
            }
        }
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.GetComponent<PlayerHelper>();
        if (player)
        {
            if (target)
            {
                target.constraints = RigidbodyConstraints2D.FreezePositionX;
                target.freezeRotation = true;
                GetComponent<Collider2D>().enabled = false;
                if (sprite)
                {
                    sprite.sprite = buttonDown;
                }
            }
            else
            {
                ReciveDamage(player);
            }
        }
    }
}
