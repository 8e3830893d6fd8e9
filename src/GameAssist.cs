/*
 * Holds per-level setup. On Awake RAM is 60 below level 10, 100 below 25 and 200 below 30;
 * otherwise it keeps its Inspector value.
 */
using UnityEngine;

public class GameAssist : MonoBehaviour
{
    [Header("Персонажи")]
    public GameObject[] PrefabPlayers;
    public int DeadInLevel;

    public SpriteRenderer FirstTriggetCamera;

    public int RAM;

    private void Awake()
    {
        if (gp.Level < 10)
        {
            RAM = 60;
        }
        else if (gp.Level < 25)
        {
            RAM = 100;
        }
        else if (gp.Level < 30)
        {
            RAM = 200;
        }
    }
}
