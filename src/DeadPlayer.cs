using UnityEngine;
using Kakera;


/// <summary>
/// Убийство игрока при входе в невидимый триггер
/// </summary>
public class DeadPlayer : MonoBehaviour
{
    /// <summary>
    /// Invisible kill zone.
    /// </summary>
    public GameHelper gameHelper;
    public void Awake()
    {
        gameHelper = FindObjectOfType<GameHelper>();
        GetComponent<SpriteRenderer>().color = new Vector4(0, 0, 0, 0);
    }

    /// <summary>
    /// Игрок теряет бессмертие и получает урон
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {
       
        var player = col.GetComponent<PlayerHelper>();
        if (player)
        {
            // Clearing GodMod first makes the kill apply even to an immortal player.
            player.GodMod = false;
            ReciveDamage(player);
        }
    }

    public void ReciveDamage(PlayerHelper player)
    {
        if (player.isPlayer)
        {
            player.Die(ModeDead.Base);
        }
        // Any PlayerHelper body, live or dead, is removed after 2 seconds.
        player.DestroyTime(2);
    }
}
