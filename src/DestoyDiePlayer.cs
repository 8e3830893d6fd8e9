/*
 * Dead player bodies (isPlayer false) that stay touching this object, via trigger or solid
 * contact, get destruction scheduled after TimeDestroyPlayer seconds. The request is repeated on
 * every frame of contact.
 */
using UnityEngine;

/// <summary>
/// Уничтожение тела игрока через заданное время при контакте с объектом
/// </summary>
public class DestoyDiePlayer : MonoBehaviour
{
    public float TimeDestroyPlayer = 4;

    public void OnTriggerStay2D(Collider2D collision)
    {
        var player = collision.GetComponent<PlayerHelper>();
        if (player && !player.isPlayer)
        {
            player.DestroyTime(TimeDestroyPlayer);
        }
    }

    public void OnCollisionStay2D(Collision2D collision)
    {
        var player = collision.gameObject.GetComponent < PlayerHelper>();
        if (player && !player.isPlayer)
        {
            player.DestroyTime(TimeDestroyPlayer);
        }
    }
}
