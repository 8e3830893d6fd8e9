/*
 * Base for objects the player touches. `Awake` caches `GameHelper` and `GameAssist` before any
 * `Start` runs. Player contacts through either a trigger or a solid collision both go to `Take`.
 * The default `Take` destroys the object, and subclasses override it.
 */
using UnityEngine;

public class Subject : MonoBehaviour
{
    [HideInInspector]
    public GameHelper gameHelper;
    [HideInInspector]
    public GameAssist gameAssist;
    public void Awake()
    {
        gameHelper = FindObjectOfType<GameHelper>();
        gameAssist = FindObjectOfType<GameAssist>();
    }
    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerHelper player = collision.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            Take(player);
        }
    }
    /// <summary>
    /// Solid colliders raise this callback instead of `OnTriggerEnter2D`, so both kinds reach
    /// `Take`.
    /// </summary>
    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        PlayerHelper player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            Take(player);
        }
    }
    public virtual void Take(PlayerHelper player)
    {
        Destroy(gameObject);
    }
}
