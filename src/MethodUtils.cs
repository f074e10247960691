/*
 * Loads a scene after a half-second delay run as a coroutine on this MonoBehaviour, and opens the
 * developer store page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MethodUtils : MonoBehaviour {
    public static MethodUtils Instance { get; private set; }

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Unity stops the coroutine if this object is disabled or destroyed during the delay, and then
    /// the scene never loads.
    /// </summary>
    public void changeToPage(string name) {
        StartCoroutine(changePage(name));
    }

    IEnumerator changePage(string name) {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(name);
    }

    public void clickAds()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }
}
