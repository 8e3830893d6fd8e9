/*
 * Kills the live player only through triggers; solid collisions do nothing.
 */
using UnityEngine;

public class Saw : Enemy
{
    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }
}
