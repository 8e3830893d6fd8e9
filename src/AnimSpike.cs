/*
 * Cycles a spike between harmful and safe. After timeStart it waits timeDown while damage is true
 * or timeUp while it is false. It then flips damage, passes it to the Animator's "damage" bool,
 * and repeats indefinitely.
 */
using System.Collections;
using UnityEngine;

public class AnimSpike : MonoBehaviour
{
    public float timeStart;
    Animator anim;
    public bool damage = true;

    public float timeUp = 1;
    public float timeDown = 1;

    private IEnumerator Start()
    {
        GetComponentInChildren<SpriteRenderer>().color = Color.white;
        anim = GetComponent<Animator>();
        yield return new WaitForSeconds(timeStart);

        StartCoroutine(Animation());
    }

    IEnumerator Animation()
    {
        if (damage)
        {
            yield return new WaitForSeconds(timeDown);
        }
        else
        {
            yield return new WaitForSeconds(timeUp);
        }

        damage = !damage;
        anim.SetBool("damage", damage);

        StartCoroutine(Animation());
    }
}
