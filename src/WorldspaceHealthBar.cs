/*
 * Keeps a floating health bar in step with a Health component. Each frame it sets the fill from
 * current over max health and turns the pivot toward the main camera. It can also hide the bar
 * while health is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldspaceHealthBar : MonoBehaviour
{
    [Tooltip("Health component to track")]
    public Health health;

    [Tooltip("Image component displaying health left")]
    public Image healthBarImage;

    [Tooltip("The floating healthbar pivot transform")]
    public Transform healthBarPivot;

    [Tooltip("Whether the health bar is visible when at full health or not")]
    public bool hideFullHealthBar = true;

    void Update()
    {
        // update health bar value
        healthBarImage.fillAmount = health.currentHealth / health.maxHealth;

        // rotate health bar to face the camera/player
        healthBarPivot.LookAt(Camera.main.transform.position);

        // hide health bar if needed
        if (hideFullHealthBar)
        {
            // The exact comparison with 1 hides the bar only at full health, so any damage shows
            // it.
            healthBarPivot.gameObject.SetActive(healthBarImage.fillAmount != 1f);
        }
            
    }
}
