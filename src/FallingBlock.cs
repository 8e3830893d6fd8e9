/*
 * Block that fades away once any player body touches it by collision or trigger. Contact only sets
 * play; Update does the fading and deactivates the block when alpha reaches 0.1.
 */
using UnityEngine;

public class FallingBlock : Enemy
{
    public SpriteRenderer sprite;
    public bool play;
    public float speed = 1;
    public bool black = true;

    void Start()
    {
        sprite.color = black ? Color.black : Color.white;
    }

    void Update()
    {
        if (play)
        {
            // The whole colour vector moves by 1/speed per second. For a black block only alpha
            // changes, so with speed 2 it goes from 1 to 0.1 in 1.8 s.
            sprite.color = Vector4.MoveTowards(sprite.color, Vector4.zero, 1 / speed * Time.deltaTime);
            if (sprite.color.a <= 0.1f)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public override void ReciveDamage(PlayerHelper player)
    {
        play = true;
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player)
        {
            ReciveDamage(player);
        }
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player)
        {
            ReciveDamage(player);
        }
    }
}
