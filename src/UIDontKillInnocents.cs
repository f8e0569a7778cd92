/*
 * Holds the shared in-game UI, reached through its static instance. It shows a red damage flash
 * that fades over time, story text, warnings cycled from a message list, and restart and exit
 * buttons that other scripts show or hide.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIDontKillInnocents : MonoBehaviour
{
    public static UIDontKillInnocents instance;
    [SerializeField] private Animator animator;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private string[] messages;
    public TextMeshProUGUI storyText;
    [SerializeField] private GameObject restartButton;
    [SerializeField] private GameObject exitButton;
    [SerializeField] private Image imgPain;

    private int messageIndex;
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The alpha falls by one unit per second, so a flash from pain() fades out in about 0.8
        // seconds. It stops once alpha drops to zero or slightly below.
        if(imgPain.color.a > 0)
        {
            Color c = imgPain.color;
            c.a -= Time.deltaTime;
            imgPain.color = c;
        }
    }

    public void pain()
    {
        Color c = imgPain.color;
        c.a = .8f;
        imgPain.color = c;
    }

    public void showWarning()
    {
        // The index wraps to zero after the last entry. With three messages, successive calls show
        // entries 0, 1, 2, 0 and so on.
        text.text = messages[messageIndex];
        animator.SetTrigger("show");
        messageIndex++;
        if(messageIndex >= messages.Length)
        {
            messageIndex = 0;
        }
    }

    public void showScreenMessage(string storyMessage)
    {
        storyText.text = storyMessage;
    }

    public void Restart()
    {
        // Reloads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
    public void Exit()
    {
        Application.Quit();

    }

    public void turnButtons(bool value)
    {
        restartButton.SetActive(value);
        exitButton.SetActive(value);
    }
}
