using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds a static instance, set on Awake, that exposes its animator, bar and health image.
/// </summary>
public class UIXuluvLife : MonoBehaviour
{
    public static UIXuluvLife instance;
    public Animator animator;
    public GameObject bar;
    public Image healthBar;

    void Awake()
    {
        instance = this;    
    }
}
