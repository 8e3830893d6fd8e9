/*
 * A one-time checkpoint. The first player contact moves the shared respawn position to this object
 * and disables its collider, so it never fires again. It also sets the Animator's "Active" flag.
 */
using UnityEngine;

public class Respawn : MonoBehaviour
{
    private Animator animator;
    public void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("isFinish", false);
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerHelper player = collision.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            Spawn();
        }
    }
    private void Spawn()
    {
        FindObjectOfType<GameHelper>().RespawnPosition = gameObject.transform.position;
        gameObject.GetComponent<Collider2D>().enabled = false;
        animator.SetBool("Active", true);
    }
}
