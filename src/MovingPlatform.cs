/*
 * Moves the object through the AllPos waypoints in local space, easing each leg over lerpTime
 * seconds and wrapping from the last point back to the first. Touching players are parented to it
 * so they ride along. Start sets up the first start/end pair, and Update advances the index i each
 * time a leg finishes.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Vector2[] AllPos;

    public bool StartMove;
    public bool ParentPlayer = true;
    public float lerpTime = 1f;
    private float currentLerpTime = 0;

    private Vector3 startPos;
    private Vector3 endPos;
    private int i;
    void Start()
    {
       if (AllPos.Length < 2) return;
       startPos = AllPos[i];
       endPos = AllPos[i+1];
    }

    void Update()
    {
        if (AllPos.Length < 2) return;
        if (StartMove)
        {
            Move(startPos, endPos);
            // Exact equality works here because Move clamps t to 1, so Lerp returns endPos exactly
            // once the leg's time is up.
            if (transform.localPosition == endPos)
            {
                StartMove = !StartMove;
                currentLerpTime = 0f;
                startPos = endPos;
                if (i <= AllPos.Length - 1) { i++; StartMove = !StartMove; }
                // With 3 points the legs run 0→1, then 1→2. Then i becomes -1, so the next leg is
                // 2→0 and the cycle repeats.
                if (i != AllPos.Length - 1) endPos = AllPos[i + 1];
                else { i = -1; endPos = AllPos[i + 1]; }
            }
           
        }
        if (i == AllPos.Length - 1) i = 0;
    }

    private void Move(Vector3 pos1, Vector3 pos2)
    {
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime) currentLerpTime = lerpTime;
        float t = currentLerpTime / lerpTime;
        transform.localPosition = Vector3.Lerp(pos1,pos2,t);
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<PlayerHelper>() && ParentPlayer)
        {
            collision.gameObject.transform.parent = gameObject.transform;
        }
    }
    public void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<PlayerHelper>() && ParentPlayer)
        {
            collision.gameObject.transform.parent = gameObject.transform;
        }
    }
    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<PlayerHelper>() && ParentPlayer)
        {
            // Setting parent to null puts the player back at the scene root, so it stops following
            // the platform.
            collision.gameObject.transform.parent = null;
        }
    } 
}
