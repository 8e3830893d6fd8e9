/*
 * Arrow launcher with a fixed pool. Start creates MaxArrow inactive child arrows and hands each
 * one the flight speed and the MaxDist limit. Inst then fires one arrow every 1/speedFire seconds
 * by reactivating the first idle arrow at the crossbow's origin and resetting its timer. Firing
 * starts after the start delay if sleep is already false, or when the live player first enters the
 * trigger. The trigger collider stays enabled only while sleeping, so it cannot restart the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Crossbow : Enemy
{
    public float time;
    public Transform MaxDist;
    public bool sleep = true;
    public GameObject prefabArrow;
    Collider2D _collider;
    private List<Arrow> arrows = new List<Arrow>();
    public float speedFire = 1;
    public float speedArrow = 1;
    public int MaxArrow = 20;

    private IEnumerator Start()
    {
        GetComponent<SpriteRenderer>().color = Color.clear;
        _collider = gameObject.GetComponent<Collider2D>();
        MaxDist.gameObject.GetComponent<SpriteRenderer>().color = Vector4.zero;
        for (int i = 0; i < MaxArrow; i++)
        {
            GameObject arrowObject = Instantiate(prefabArrow, transform);
            Arrow arrow = arrowObject.GetComponent<Arrow>();
            arrow.flySpeed = speedArrow;
            arrow.MaxDist = MaxDist;
            arrows.Add(arrow);
            arrowObject.SetActive(false);
        }

        yield return new WaitForSeconds(time);
        if (!sleep) StartCoroutine(Inst());
    }

    public IEnumerator Inst()
    {
        yield return new WaitForSeconds(1 / speedFire);
        // Arrows stuck in a player (fly false) are removed for good, and j steps back so the next
        // one is not skipped. If every remaining arrow is in flight, this tick fires nothing.
        for (int j = 0; j < arrows.Count; j++)
        {
            if (arrows[j].fly)
            {
                if (!arrows[j].gameObject.activeSelf)
                {
                    arrows[j].gameObject.transform.localPosition = Vector3.zero;
                    arrows[j].gameObject.SetActive(true);
                    arrows[j].time = 0f;
                    break;
                }
            }
            else
            {
                arrows.RemoveAt(j);
                j--;
            }
        }

        if (!sleep)
            StartCoroutine(Inst());
    }

    /// <summary>
    /// Left empty so touching the crossbow never harms the player.
    /// </summary>
    public override void ReciveDamage(PlayerHelper player)
    {
        
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && player.isPlayer && sleep)
        {
            sleep = false;
            StartCoroutine(Inst());
        }
    }

    private void Update()
    {
        _collider.enabled = sleep;
    }
}
