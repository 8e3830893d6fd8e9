/*
 * A jump pad. When the player enters while the pad is armed, a coroutine gives an upward impulse
 * and disarms the pad. After `time` seconds it re-arms only once the player has left the trigger.
 * `Update` shows `sprite[0]` when armed and `sprite[1]` when not, so the array needs at least two
 * entries.
 */
using System.Collections;
using UnityEngine;

public class Spring : MonoBehaviour
{
    private SpriteRenderer sr;
    public Sprite[] sprite;
    public bool _collision;
    public float impulse = 1;
    public float time = 1;
    public bool active = true;
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        sr.sprite = active ? sprite[0]:sprite[1];
    }

    public void Jump(PlayerHelper player)
    {
        // Zeroing the velocity first makes every bounce the same height, whatever the fall speed.
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        player.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,impulse), ForceMode2D.Impulse);
    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        PlayerHelper player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            _collision = false;
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerHelper player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            _collision = true;
            if(active) StartCoroutine(Up(player));
        }
    }

    IEnumerator Up(PlayerHelper player)
    {
        Jump(player);
        active = false;
        yield return new WaitForSeconds(time);
        // This waits one frame at a time while the player is still on the pad. For example, with
        // `time` at 1 s and the player standing for 3 s, the pad re-arms only after they step off.
        while (true)
        {
            if (_collision) yield return null;
            else break;
        }
        active = true;
    }
}
