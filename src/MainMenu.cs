/*
 * Holds the main menu's button handlers. StartGame spawns the player at the start marker, switches
 * off the menu camera and this menu, then starts the XuluvManager game sequence. Credits fires the
 * animator's credits trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] GameObject startingPosition;
    [SerializeField] GameObject playerPrefab;
    [SerializeField] GameObject cam;
    [SerializeField] private Animator animator;
    public void StartGame()
    {
        
        GameObject player = Instantiate(playerPrefab);
        player.transform.position = startingPosition.transform.position;
        cam.SetActive(false);
        this.gameObject.SetActive(false);
        XuluvManager.instance.StartGame();
    }

    public void Credits()
    {
        animator.SetTrigger("credits");
    }

}
