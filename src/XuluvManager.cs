/*
 * Runs the game's story flow. StartGame starts a coroutine that fades in suspense audio while
 * timed story lines appear. After that, the enabled Human nearest the player is chosen for
 * xuluv(). Later either xuluvKill or playerKill ends the game, stopping audio, showing the
 * buttons, freeing the cursor and deactivating the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum WeaponShootType { Manual, Automatic };

public class XuluvManager : MonoBehaviour
{
    public static XuluvManager instance;
    [SerializeField] private AudioSource suspensoAudio;
    [SerializeField] private AudioSource actionAudio;
    [SerializeField] private GameObject cam;
    [SerializeField] private GameObject endingCam;
    [SerializeField] private GameObject humanPrefab;
    [SerializeField] private GameObject[] humanSpawnPoints;
    [SerializeField] private float turnUpVolumeSpeed=1;
    void Awake()
    {
        instance = this;
    }

    public void StartGame()
    {
        StartCoroutine(gameRoutine());
    }
    IEnumerator gameRoutine()
    {
        suspensoAudio.Play();
        // AudioSource volume is clamped at 1, so the loop ends there. At speed 1, a fade from zero
        // takes about one second, so each story line shows for roughly a tenth of a second.
        while(suspensoAudio.volume < 1)
        {
            showStoryMessage(suspensoAudio.volume);
            suspensoAudio.volume += Time.deltaTime * turnUpVolumeSpeed;
            yield return null;
        }
        UIDontKillInnocents.instance.showScreenMessage(" ");
        suspensoAudio.volume = 1;
        suspensoAudio.Stop();
        callxuluv();
    }

    void showStoryMessage(float volume)
    {
        // Bands are checked in order, and the gaps between them show a blank line. For example,
        // volume 0.3 shows "Xuluv needs a host", while 0.22 shows " ".
        if(volume > 0.1 && volume < 0.2)
        {
            UIDontKillInnocents.instance.showScreenMessage("Xuluv is coming to this city");
            return;
        }
        if (volume > 0.25 && volume < 0.35)
        {
            UIDontKillInnocents.instance.showScreenMessage("Xuluv needs a host");
            return;
        }
        if (volume > 0.4 && volume < 0.5)
        {
            UIDontKillInnocents.instance.showScreenMessage("Someone is going to give birth");
            return;
        }
        if (volume > 0.55 && volume < 0.65)
        {
            UIDontKillInnocents.instance.showScreenMessage("Trust no one...");
            return;
        }
        if (volume > 0.97 && volume < 1)
        {
            UIDontKillInnocents.instance.showScreenMessage("It's here");
            return;
        }
        UIDontKillInnocents.instance.showScreenMessage(" ");
    }

    void callxuluv()
    {
        Human[] humans = FindObjectsOfType<Human>();
        Human chosenHuman = humans[0];
        // This acts as an upper bound, so only enabled humans closer than 99999 units can replace
        // the default. If none qualifies, humans[0] is used whether it is enabled or not.
        float minDistance = 99999;
        Vector3 playerPos = PlayerHub.instance.transform.position;

        foreach (Human h in humans)
        {
            float distance = Vector3.Distance(playerPos, h.transform.position);
            if(h.enabled && distance < minDistance)
            {
                minDistance = distance;
                chosenHuman = h;
            }
        }
        chosenHuman.xuluv();
    }

    public void actionAudioOn()
    {
        actionAudio.Play();
    }

    public void xuluvKill()
    {
        endingCam.SetActive(true);
        end();
        UIDontKillInnocents.instance.showScreenMessage("Xuluv is gone. Her priests await her return");
    }
    public void playerKill()
    {
        cam.SetActive(true);
        end();
        UIDontKillInnocents.instance.showScreenMessage("you don't exist anymore");
    }
    /// <summary>
    /// Deactivating the player triggers PlayerHub.OnDisable, which removes its Health event
    /// handlers.
    /// </summary>
    void end()
    {
        actionAudio.Stop();
        UIDontKillInnocents.instance.turnButtons(true);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        PlayerHub.instance.gameObject.SetActive(false);
    }

    public void instantiateHuman()
    {
        // The integer Random.Range excludes its maximum, so the index stays within the spawn point
        // array.
        int random = Random.Range(0, humanSpawnPoints.Length);
        GameObject humanGo = Instantiate(humanPrefab);
        humanGo.transform.position = humanSpawnPoints[random].transform.position;
    }
}
