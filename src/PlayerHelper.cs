/*
 * Player behaviour: it registers itself with the scene's GameHelper and runs two timed states as
 * coroutines, god mode and puddle, each spawning one countdown text per second under the "Subject"
 * object. Death requests go to GameHelper.DiePlayer unless god mode blocks them, and an expired
 * puddle kills the player. Non-player copies can be scheduled for an explosion animation and later
 * deactivated by Des.
 */
using System.Collections;
using UnityEngine;

public class PlayerHelper : MonoBehaviour
{
    //Игрок => быть игроком
    public bool isPlayer = true;

    public int id;
    public int _type;

    public bool isPuddle;

    public float angleForce = 1;

    public GameObject prefabText;

    public SpriteRenderer sprite;

    //Режим бога
    public bool GodMod;

    private Animator Anim;

    private GameHelper gameHelper;

    private float timeGodMod;

    private void Awake()
    {
        Anim = GetComponent<Animator>();
        gameHelper = FindObjectOfType<GameHelper>();
        // Requires a GameHelper in the scene; if several PlayerHelpers wake, the last one is kept.
        gameHelper.Player = this;
    }

    public void GodModStart(int _time)
    {
        // While god mode is active, repeat calls are ignored and the timer is not restarted.
        if (GodMod) { return; }
        if (!isPlayer) { return; }
        GodMod = true;
        StartCoroutine(GodModActive(_time));
    }

    IEnumerator GodModActive(int _time)
    {
        Transform parent = GameObject.Find("Subject").transform;

        // For example, _time = 3 shows 3, 2, 1 one second apart, then clears GodMod. Clearing
        // GodMod or isPlayer elsewhere ends the loop early.
        while (_time > 0 && GodMod && isPlayer)
        {
            GameObject countdown = Instantiate(prefabText, parent);
            countdown.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -1f);
            countdown.GetComponent<PuddleTextForPlayer>().txt = _time.ToString();
            countdown.GetComponent<TextMesh>().color = Color.yellow;
            _time--;
            yield return new WaitForSeconds(1f);
        }

        GodMod = false;
    }

    public void Die(int Suicide)
    {
        // God mode blocks every Suicide value except 1, including the 2 used when a puddle
        // expires.
        if (GodMod && Suicide != 1) { return; }
        gameHelper.DiePlayer(this, Suicide);
    }

    public void DestroyTime(float TimeDestroyPlayer)
    {
        if (!isPlayer)
        {
            // Unity cannot start a coroutine on an inactive object, hence this check.
            if (gameObject.activeSelf)
            {
                StartCoroutine(DestroyTimeIE(TimeDestroyPlayer));
            }
        }
    }

    IEnumerator DestroyTimeIE(float TimeDestroyPlayer)
    {
        yield return new WaitForSeconds(TimeDestroyPlayer);
        Anim.SetInteger("Player", -1);
        gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
        Anim.SetBool("Die_expl", true);
    }
    public void Des()
    {
        gameObject.SetActive(false);
    }

    public void PuddleStart(int _time)
    {
        if (isPuddle) { return; }
        if (isPlayer)
        {
            isPuddle = true;
            StartCoroutine(PuddleActive(_time));
        }
    }

    IEnumerator PuddleActive(int _time)
    {
        Transform parent = GameObject.Find("Subject").transform;

        while (_time > 0 && isPlayer && isPuddle)
        {
            GameObject countdown = Instantiate(prefabText, parent);
            countdown.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -1f);
            countdown.GetComponent<PuddleTextForPlayer>().txt = _time.ToString();
            _time--;
            yield return new WaitForSeconds(1f);
        }
        // Death happens only if the puddle state was not cleared during the countdown.
        if (isPlayer && isPuddle)
        {
            Die(2);
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_4", 1);
        }
    }
}
