/*
 * Trigger spike that, with no rig set, grants the spike achievement and kills the live player.
 * With rig set, the touch instead leaves that body free only on Y so it drops, and disables this
 * collider. Solid collisions are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class FallingSpike : Enemy
{
    public Rigidbody2D rig;

    private void Start()
    {
        if (!rig)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    public override void ReciveDamage(PlayerHelper player)
    {
        if (!rig)
        {
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_SPIKE", 1);
            base.ReciveDamage(player);
        }
        else
        {
            rig.constraints = RigidbodyConstraints2D.FreezePositionX;
            rig.freezeRotation = true;
            GetComponent<Collider2D>().enabled = false;
        }
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }
    
}
