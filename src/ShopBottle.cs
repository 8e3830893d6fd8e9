/*
 * Shop entry that shows its price each frame and, on click, hands price, a per-type prefs key,
 * score and ID to the scene's MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBottle : MonoBehaviour
{
    public int type;
    public Text txtPrice;
    public int ram = 10;
    public int score = 1;

    private string path = string.Empty;
    public string ID = string.Empty;
    void Start()
    {

    }

    private void Update()
    {
        path = gp.Prefs.Bottle_ + type.ToString();
        txtPrice.text = ram.ToString();
    }

    public void Click()
    {
        FindObjectOfType<MenuManager>().ShopBottle(ram, path, score, ID);
        print(path);
    }

}
