/*
 * Slides a target between two local positions according to a PressButton's press state. Each frame
 * it steps at most speed times Time.deltaTime, so the target stops exactly on the goal.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour
{
    /// <summary>
    /// When true the target is never sent back to startPos, so it stays wherever pressing left it.
    /// </summary>
    public bool one;
    /// <summary>
    /// Reverses the logic, so the target heads to endPos while the button is not pressed.
    /// </summary>
    public bool inv;

    public PressButton button;

    public GameObject target;

    public Vector3 startPos;
    public Vector3 endPos;

    public float speed = 10;
    void Start()
    {

    }

    void Update()
    {
        if (!inv)
        {
            if (button.press)
            {
                target.transform.localPosition = Vector3.MoveTowards(target.transform.localPosition, endPos, speed * Time.deltaTime);
            }
            else
            {
                if (!one)
                {
                    target.transform.localPosition = Vector3.MoveTowards(target.transform.localPosition, startPos, speed * Time.deltaTime);
                }
            }
        }
        else
        {
            if (!button.press)
            {
                target.transform.localPosition = Vector3.MoveTowards(target.transform.localPosition, endPos, speed * Time.deltaTime);
            }
            else
            {
                if (!one)
                {
                    target.transform.localPosition = Vector3.MoveTowards(target.transform.localPosition, startPos, speed * Time.deltaTime);
                }
            }
        }
    }
}
