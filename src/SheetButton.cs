/*
 * Labels a sheet with its collected count and, on click, copies its name and text into target
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SheetButton : MonoBehaviour
{
    [TextArea]
    public string textSheet;
    public Button Open;
    public Text targetHead;
    public Text targetText;
    public Text nameSheet;
    public bool Story;
    public bool open;
    public string Name;
    public int Glava;
    public int Number;

    void Start()
    {
        // Sums the prefs Sheet_<Glava>_1 through Sheet_<Glava>_6, each read as 0 if missing.
        for (int i = 1; i < 7; i++)
        {
            Number += PlayerPrefs.GetInt("Sheet_" + Glava + "_" + i, 0);
        }

        nameSheet.text = Name + (Story ? string.Empty : " (" + Number + "/5)");
    }

    void Update()
    {
        // This reads as (Number >= 5 || Story) ? true : open.
        Open.interactable = Number >= 5 || Story ? true : open;
    }

    public void ClickOpen()
    {
        targetHead.text = Name;
        targetText.text = textSheet;
    }
}
