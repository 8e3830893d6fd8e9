/*
 * Shows one message at a time on a panel. `PrintText` only stores the text and duration, so a new
 * call replaces the message and restarts its countdown. `Update` shows the panel while time
 * remains and hides it when the time runs out or the text is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextForPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Text text;
    string txt;
    float _time;
    void Start()
    {
        text.text = string.Empty;
    }
    public void PrintText(string _newText, float _newTime)
    {
        txt = _newText;
        _time = _newTime;
    }
    private void Update()
    {
        if (_time <= 0 || txt == string.Empty)
        {
            if (panel.activeSelf) panel.SetActive(false);
        }
        else
        {
            if (!panel.activeSelf) panel.SetActive(true);
            text.text = txt;
            // The countdown uses `deltaTime`, so it stops while the game is paused.
            _time -= Time.deltaTime;
        }
    }
}
