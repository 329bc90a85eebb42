/*
 * Button handlers for the main menu: Play loads build index 1, Quit exits the application, and the
 * other handlers swap which panel is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{

    [SerializeField] 
    GameObject credit;


    [SerializeField] 
    GameObject menu;


    [SerializeField] 
    GameObject how;    

    public void OnPlayClick()
    {
        SceneManager.LoadSceneAsync(1);
    }
    public void OnCreditClick()
    {
        credit.SetActive(true);
        menu.SetActive(false);
    }
    /// <summary>
    /// Hides both sub-panels, so one back button serves the credits and how-to-play screens.
    /// </summary>
    public void OnbackClick()
    {
        credit.SetActive(false);
        how.SetActive(false);
        menu.SetActive(true);
        

    }
    public void OnHowToPlayClick()
    {
        how.SetActive(true);
        menu.SetActive(false);
    }
    public void OnQuitClick(){
        Application.Quit();
    }
}
