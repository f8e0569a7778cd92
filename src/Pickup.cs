using UnityEngine;
using UnityEngine.Events;

public class Pickup : MonoBehaviour
{
    [Tooltip("Feedback shown where the pickup is taken")]
    public GameObject pickupFeedbackPrefab;

    public UnityAction<PlayerCharacterController> onPick;

    void OnTriggerEnter(Collider other)
    {
        PlayerCharacterController pickingPlayer = other.GetComponent<PlayerCharacterController>();
        if (pickingPlayer)
        {
            onPick?.Invoke(pickingPlayer);
        }
    }

    public void PlayPickupFeedback()
    {
        GameObject feedback = Instantiate(pickupFeedbackPrefab);
        feedback.transform.position = transform.position;
    }
}
