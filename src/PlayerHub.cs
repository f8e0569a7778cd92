/*
 * Connects the player object to the rest of the game. A static instance lets other scripts find
 * it, and its Health events drive the pain sound, the screen flash and the manager's death ending.
 */
using UnityEngine;

public class PlayerHub : MonoBehaviour
{
    public static PlayerHub instance;
    [SerializeField] private Health health;
    [SerializeField] private AudioSource painSound;
    private void Awake()
    {
        instance = this;
    }
    private void OnEnable()
    {
        health.onDamaged += pain;
        // This needs XuluvManager.instance to be set already. The handler is removed again in
        // OnDisable, which runs when end() deactivates the player.
        health.onDie += XuluvManager.instance.playerKill;
    }
    private void OnDisable()
    {
        health.onDamaged -= pain;
        health.onDie -= XuluvManager.instance.playerKill;
    }
    void Update()
    {
        // The menu buttons and a free cursor last only while Escape is held down, because
        // releasing it locks and hides everything again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            UIDontKillInnocents.instance.turnButtons(true);
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            UIDontKillInnocents.instance.turnButtons(false);
        }
    }
    /// <summary>
    /// Both arguments are ignored, and the parameters exist only to match the onDamaged event's
    /// signature.
    /// </summary>
    private void pain(float f,GameObject g)
    {
        Debug.Log("pain");
        painSound.Play();
        UIDontKillInnocents.instance.pain();

    }
}
