/*
 * Shows a loading screen while a scene loads in the background. LoadScene starts a coroutine that
 * turns on the background and writes the load percent to the text every frame, while Update keeps
 * spinning the target image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadLevel : MonoBehaviour
{
    public GameObject BackgroundLoad;
    public GameObject TargetImage;
    public Text TextLoading;
    float Speed = 250f;
    private Vector3 newRot = new Vector3(0f, 0f, 0f);
    public  void LoadScene(string LoadScene)
    {
        StartCoroutine(AsyncLoad(LoadScene));
    }
    void Update()
    {
        newRot.z -= Time.deltaTime * Speed;
        TargetImage.transform.eulerAngles = newRot;
    }
    IEnumerator AsyncLoad(string LoadScene)
    {
        BackgroundLoad.SetActive(true);
        var operation = SceneManager.LoadSceneAsync(LoadScene);
        while (!operation.isDone)
        {
            // Unity's async progress stops at 0.9 until the scene activates, so dividing rescales
            // it to 0–1. For example, 0.45 gives 0.5, which is shown as 49.
            var progress = operation.progress / .9f;
            float percent = (progress * 100f) - 1f;
            TextLoading.text = string.Format("{0:0}",percent > 0 ? percent : 0);
            yield return null;
        }
    }
}
