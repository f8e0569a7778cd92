/*
 * Flashes every child renderer red whenever the linked Health reports damage, then fades the
 * colours back toward white over several frames. Each new hit stops any running fade before
 * starting a fresh one, so overlapping hits never leave two fades running at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageEffect : MonoBehaviour
{
    [SerializeField] float damageTurnOffSpeed = 5f;
    [SerializeField] Health health;

    Renderer[] renderers;
    Coroutine turnOffRoutine;

    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>();
    }

    void OnEnable()
    {
        health.onDamaged += onDamage;
    }

    void OnDisable()
    {
        health.onDamaged -= onDamage;
    }

    private void onDamage(float damage, GameObject go)
    {
        foreach (var r in renderers)
        {
            r.material.color = Color.red;
        }

        if (turnOffRoutine != null)
        {
            StopCoroutine(turnOffRoutine);
        }
        turnOffRoutine = StartCoroutine(turnOffDamageEffectGradually());
    }

    IEnumerator turnOffDamageEffectGradually()
    {
        // The fade stops once the first renderer's green channel passes 0.95, which counts as
        // close enough to white.
        while (renderers[0].material.color.g < 0.95f)
        {
            foreach (var r in renderers)
            {
                r.material.color = Color.Lerp(r.material.color, Color.white, Time.deltaTime * damageTurnOffSpeed);
            }
            yield return null;
        }
    }
}
