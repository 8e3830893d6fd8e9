/*
 * A collectible page keyed by `Glava` and `number`, for example "Sheet_2_5".
 */
using UnityEngine;

public class Sheet : Subject
{
    public int Glava;
    public int number;
    private void Start()
    {
        // Pages already recorded in PlayerPrefs are removed at load.
        if (PlayerPrefs.HasKey("Sheet_" + Glava + "_" + number)) Destroy(gameObject);
    }
    public override void Take(PlayerHelper player)
    {
        // The key is written before the object is destroyed.
        PlayerPrefs.SetInt("Sheet_" + Glava + "_" + number,1);
        Achive.SetAchiv("CgkI0MzertgSEAIQNg", 1);
        Achive.SetAchiv("CgkI0MzertgSEAIQNw", 1);
        Achive.SetAchiv("CgkI0MzertgSEAIQOA", 1);
        Destroy(gameObject);
    }
}
