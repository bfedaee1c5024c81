/*
 * Button handler that reloads the scene named "game", so all of its objects are loaded again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ReloadBtn : MonoBehaviour {

    public void reloadScene() {
        SceneManager.LoadScene("game");
    }
}
