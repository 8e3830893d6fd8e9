/*
 * Floating text that shows `txt`, drifts from its start point, fades out and destroys itself after
 * 2 seconds.
 */
using UnityEngine;

public class PuddleTextForPlayer : MonoBehaviour
{
    public string txt;
    private TextMesh text;
    private float speed;
    private Vector2 direction;
    void Start()
    {
        text = GetComponent<TextMesh>();
        text.text = txt;
        // The x drift lies between -3 and 3 and the y drift between 1.25 and 3, so the text always
        // rises.
        direction = new Vector2(Random.Range(-3f, 3f), Random.Range(1.25f, 3f));
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Canvas";
        Destroy(gameObject,2);
    }

    void Update()
    {
        transform.Translate(direction * Time.deltaTime);
        // Alpha falls by 0.8 per second, so a fully opaque text vanishes after 1.25 s, before it
        // is destroyed.
        text.color = Vector4.MoveTowards(text.color, new Vector4(text.color.r, text.color.g, text.color.b, 0), Time.deltaTime / 1.25f);
    }
}
