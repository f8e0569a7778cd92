using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    [Tooltip("Health at the start, and the most it can be")]
    public float maxHealth = 10f;

    public UnityAction<float, GameObject> onDamaged;
    public UnityAction onDie;

    public float currentHealth { get; private set; }

    bool m_IsDead;

    void Awake()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(float damage, GameObject damageSource)
    {
        float healthBefore = currentHealth;
        currentHealth = System.Math.Max(currentHealth - damage, 0f);
        onDamaged?.Invoke(healthBefore - currentHealth, damageSource);

        if (currentHealth <= 0f && !m_IsDead)
        {
            m_IsDead = true;
            onDie?.Invoke();
        }
    }
}
