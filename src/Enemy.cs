using UnityEngine;
using Kakera;

/// <summary>
/// Base hazard: kills the live player on contact or trigger. Subclasses disable a path with empty
/// overrides.
/// </summary>
public class Enemy : MonoBehaviour
{
    [HideInInspector]
    public GameHelper gameHelper;

    /// <summary>
    /// Public Awake; a subclass that declares its own Awake hides this one, and gameHelper then
    /// stays null.
    /// </summary>
    public void Awake()
    {
        gameHelper = FindObjectOfType<GameHelper>();
    }

    /// <summary>
    /// Уничтожжение игрока
    /// </summary>
    /// <param name="collision"></param>
    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            ReciveDamage(player);
        }
    }
    /// <summary>
    /// Уничтожжение игрока
    /// </summary>
    /// <param name="collision"></param>
    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            ReciveDamage(player);
        }
    }

    /// <summary>
    /// Событие при попадании игрока на шип
    /// </summary>
    /// <param name="player"></param>
    public virtual void ReciveDamage(PlayerHelper player)
    {
        player.Die(ModeDead.Base);
    }
}
