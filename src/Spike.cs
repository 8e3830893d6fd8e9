/*
 * Trigger-only spike that grants the spike achievement, then kills the live player; collisions are
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spike : Enemy
{
    public override void ReciveDamage(PlayerHelper player)
    {
        Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_SPIKE", 1);
        base.ReciveDamage(player);
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }
}
