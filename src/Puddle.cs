/*
 * The live player touching the puddle starts poisoning through PuddleStart with TimeDiead. Dead
 * bodies lying in it are scheduled for destruction after TimeDestroyPlayer seconds.
 */
using Kakera;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Делает игрока отравленным при контакте с лужей
/// </summary>
public class Puddle : Enemy
{
    public int TimeDiead = 3;
    public float TimeDestroyPlayer = 6f;


    public override void ReciveDamage(PlayerHelper player)
    {
        player.PuddleStart(TimeDiead);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && !player.isPlayer)
        {
            player.DestroyTime(TimeDestroyPlayer);
        }
    }
}
