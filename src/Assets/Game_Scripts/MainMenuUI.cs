/*
 * Wires two buttons: one reloads scene 0, the other quits the application, which has no effect in
 * the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour
{
    [SerializeField]
    private Button mainMenuButton;
    [SerializeField]
    private Button exitButton;

    private void Awake()
    {
        mainMenuButton.onClick.AddListener(() =>
        {
            SceneManager.LoadScene(0);
        });
        exitButton.onClick.AddListener(() =>
        {
            Application.Quit();
        });
    }   
}
