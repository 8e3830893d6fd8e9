/*
 * Pooled arrow that moves along its local right axis each physics step. On hitting a player it
 * either sticks or vanishes, and it deactivates itself for reuse once it passes MaxDist or times
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Arrow : Enemy
{
    public Transform MaxDist;
    public float time;
    public bool fly = true;
    private Transform pos;
    public float flySpeed = 1;

    Collider2D _collider;
    private void Start()
    {
        pos = transform;
        _collider = GetComponent<Collider2D>();
    }
    
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player)
        {
            if (player.isPlayer)
            {
                // Hitting the live player parents the arrow to the player, stops its flight and
                // makes it solid, so it sticks and kills; other player bodies just hide it.
                transform.parent = player.gameObject.transform;
                fly = !fly;
                _collider.isTrigger = false;
                Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_ARROW", 1);
                ReciveDamage(player);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }

    private void FixedUpdate()
    {
        time += Time.fixedDeltaTime;
        // Precedence makes this (time >= 50 && fly) || distance check. A stuck arrow never times
        // out, and the local x comparison assumes both transforms share a parent.
        if (time >= 50 && fly || pos.localPosition.x >= MaxDist.localPosition.x)
        {
            gameObject.SetActive(false);
        }

        if (!fly) return;
        Vector3 dir = pos.right;
        pos.position = Vector3.MoveTowards(transform.position, transform.position + dir, flySpeed * Time.fixedDeltaTime);
    }
}
