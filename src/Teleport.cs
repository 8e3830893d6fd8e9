/*
 * Moves a player that enters this trigger to the position of spriteNewPos, and spins a separate
 * sprite every frame.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteNewPos;
    [SerializeField]
    private SpriteRenderer spriteParent;
    [SerializeField]
    private GameObject SpriteTeleport;
    [SerializeField]
    private float speed = 1f;
    private Vector3 newRot = new Vector3(0f, 0f, 0f);
    public void Start()
    {
        // With no destination the teleport destroys itself. Otherwise both sprites are made fully
        // transparent and the destination's collider is disabled.
        if (spriteNewPos == null) { Destroy(gameObject); return; }
        spriteParent.color = Color.clear;
        spriteNewPos.color = Color.clear;
        spriteNewPos.GetComponent<Collider2D>().enabled = false;
    }
    private void Update()
    {
        newRot.z -= Time.deltaTime * speed;
        SpriteTeleport.transform.eulerAngles = newRot;
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerHelper player = collision.GetComponent<PlayerHelper>();
        if (player)
        {
            Spawn(player);
        }
    }
    private void Spawn(PlayerHelper player)
    {
        if (spriteNewPos == null) return;
        // Velocity is zeroed before the move, so the player arrives at rest instead of keeping its
        // momentum.
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
        print(player.transform.position);
        player.transform.position = spriteNewPos.transform.position;
        print(player.transform.position + "=" + spriteNewPos.transform.position);

    }
}
