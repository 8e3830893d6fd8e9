/*
 * Checks text typed into a UI InputField against a fixed set of codes and returns a Russian
 * message for display. Each accepted code can be redeemed once: a PlayerPrefs flag is set to 1 on
 * first use, and later entries get the already-used message. Coin codes pass an amount to
 * gp.SetPrefsInt under the gp.Prefs.RAM key. One code instead sets the noads flag and calls
 * Achive.SetAchiv.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PromoCode : MonoBehaviour
{
    static Dictionary<string, int> Promo = new Dictionary<string, int>()
    {
        {"Gx4-78J-ENA", 200},
        {"UKu-rac-GIY", 100},
        {"feB-GoY-klg", 100},
        {"Q0s-YHY-c2I", 200},
        {"vHI-rzo-Xoi", 10},
        {"BurningKnight", 50},
    };

    public static string CheckPromoCode(InputField field)
    {
        // All three messages are built up front from the raw text, so the reply quotes exactly
        // what was typed, without trimming.
        string ValidCode = "Промокод '" + field.text + "' подтверждён! ";
        string NoValidCode = "Промокод '" + field.text + "' не существует! ";
        string UseCode = "Промокод '" + field.text + "' уже использован! ";

        // Only truly empty input returns early; a lone space falls through to the default
        // not-found reply.
        if (field.text.Length == 0)
        {
            return "Вы ничего не ввели!";
        }
        else
        {
            // Matching is exact and case-sensitive, because a switch on a string uses ordinal
            // equality.
            switch (field.text)
            {
                case "Gx4-78J-ENA":
                    // GetInt returns 0 for a missing key, so a code never redeemed passes this
                    // check; the flag key is the code text itself.
                    if (PlayerPrefs.GetInt("Gx4-78J-ENA") != 1)
                    {
                        gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 2001);
                        // The flag is written before returning, so entering the same code again
                        // reaches the UseCode branch.
                        PlayerPrefs.SetInt("Gx4-78J-ENA", 1);
                        return ValidCode + "Вы получаете 2001 монетку!";
                    }
                    else
                    {
                        return UseCode;
                    }
                case "UKu-rac-GIY":
                    if (PlayerPrefs.GetInt("UKu-rac-GIY") != 1)
                    {
                        gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 1001);
                        PlayerPrefs.SetInt("UKu-rac-GIY", 1);
                        return ValidCode + "Вы получаете 1001 монетку!";
                    }
                    else
                    {
                        return UseCode;
                    }
                case "feB-GoY-klg":
                    if (PlayerPrefs.GetInt("feB-GoY-klg") != 1)
                    {
                        gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 1001);
                        PlayerPrefs.SetInt("feB-GoY-klg", 1);
                        return ValidCode + "Вы получаете 1001 монетку!";
                    }
                    else
                    {
                        return UseCode;
                    }
                case "Q0s-YHY-c2I":
                    if (PlayerPrefs.GetInt("Q0s-YHY-c2I") != 1)
                    {
                        gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 2001);
                        PlayerPrefs.SetInt("Q0s-YHY-c2I", 1);
                        return ValidCode + "Вы получаете 2001 монетку!";
                    }
                    else
                    {
                        return UseCode;
                    }
                case "vHI-rzo-Xoi":
                    if (PlayerPrefs.GetInt("vHI-rzo-Xoi") != 1)
                    {
                        gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 101);
                        PlayerPrefs.SetInt("vHI-rzo-Xoi", 1);
                        return ValidCode + "Вы получаете 101 монетку!";
                    }
                    else
                    {
                        return UseCode;
                    }
                case "BurningKnight":
                    if (PlayerPrefs.GetInt("BurningKnight") != 1)
                    {
                        gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 501);
                        PlayerPrefs.SetInt("BurningKnight", 1);
                        return ValidCode + "Вы получаете 501 монетку!";
                    }
                    else
                    {
                        return UseCode;
                    }
                case "yAw-UT9-RiX":
                    // This code's flag key is noads rather than the code text, so it counts as
                    // used whenever noads is already 1.
                    if (PlayerPrefs.GetInt("noads") != 1)
                    {
                        PlayerPrefs.SetInt("noads", 1);

                        Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_1");
                        Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_2", 15);
                        Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_3", 50);
                        return ValidCode + "Реклама отключена!";
                    }
                    else
                    {
                        return UseCode;
                    }
                // Any other non-empty text returns the not-found message, including a known code
                // that differs only in letter case.
                default:
                    return NoValidCode;
            }
        }
    }
}
