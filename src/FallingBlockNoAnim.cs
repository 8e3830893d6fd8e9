/*
 * Block held still until the live player touches it. The first touch sets its Rigidbody2D
 * constraints once: X freezes X position, Y freezes Y position and Z freezes rotation, leaving any
 * unfrozen axis free to fall.
 */
using UnityEngine;
using UnityEngine.UI;


public class FallingBlockNoAnim : Enemy
{
    public SpriteRenderer sp;
    public bool X = true;
    public bool Y;
    public bool Z = true;
    public Rigidbody2D rg;
    bool falling;
    private void Start()
    {
        sp.color = Color.black;
    }
    public override void ReciveDamage(PlayerHelper player)
    {
        if (falling) return;
        falling = true;
        if (X)
        {
            if (Y)
            {
                rg.constraints = RigidbodyConstraints2D.FreezePosition;
            }
            else rg.constraints = RigidbodyConstraints2D.FreezePositionX;
        }
        else
        {
            if (Y)
            {
                rg.constraints = RigidbodyConstraints2D.FreezePositionY;
            }
            else rg.constraints = RigidbodyConstraints2D.None;
        }
        rg.freezeRotation = Z;
    }
}
