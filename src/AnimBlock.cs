/*
 * Blinks the target on and off forever. After timeStart it waits timeOn while the target is hidden
 * or timeOff while it is shown, flips its active state, and restarts the coroutine.
 */
using System.Collections;
using UnityEngine;

public class AnimBlock : MonoBehaviour
{
    public GameObject target;
    public float timeStart;
    public float timeOn = 1;
    public float timeOff = 1;

    private IEnumerator Start()
    {
        target.GetComponentInChildren<SpriteRenderer>().color = Color.black;
        yield return new WaitForSeconds(timeStart);

        StartCoroutine(Animation());
    }

    IEnumerator Animation()
    {
        if (target.activeSelf)
        {
            yield return new WaitForSeconds(timeOff);
        }
        else
        {
            yield return new WaitForSeconds(timeOn);
        }

        target.SetActive(!target.activeSelf);
        StartCoroutine(Animation());
    }
}
