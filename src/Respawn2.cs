/*
 * A checkpoint that registers itself with `GameHelper` on the first player contact. It passes its
 * object, a spawn point 1.5 units above itself, and its Animator. `StartGame.Game` sets "Play" on
 * that registered Animator. `AnimOff` clears "Play" and calls `gameHelper.Spawn`.
 */
using UnityEngine;

public class Respawn2 : MonoBehaviour
{
    private Animator animator;
    private SpriteRenderer SR;
    public Sprite sprite;
    private GameHelper gameHelper;
    bool active;
    public void Start()
    {
        animator = GetComponent<Animator>();
        SR = GetComponent<SpriteRenderer>();
        gameHelper = FindObjectOfType<GameHelper>();
        SR.sprite = sprite;
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerHelper player = collision.GetComponent<PlayerHelper>();
        // The `active` flag keeps the trigger enabled but ignores every contact after the first.
        if (player && player.isPlayer && !active)
        {
            Save();
        }
    }
    private void Save()
    {
        active = true;
        animator.enabled = true;
        gameHelper.RespawnObject = gameObject;
        Vector3 pos = gameObject.transform.position;
        // The spawn point is raised so the player appears above the checkpoint, not inside it.
        pos.y += 1.5f;
        gameHelper.RespawnPosition = pos;
        gameHelper.RespawnAnim = animator;

    }
    public void AnimOff()
    {
        animator.SetBool("Play",false);
        gameHelper.Spawn();
    }
}
