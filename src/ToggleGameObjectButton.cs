/*
 * Shows or hides a target object and closes it when Cancel is pressed while it is active. It can
 * also clear the UI selection after each change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ToggleGameObjectButton : MonoBehaviour
{
    public GameObject objectToToggle;

    public bool resetSelectionAfterClick;

    private void Update()
    {
        if(objectToToggle.activeSelf && Input.GetButtonDown("Cancel"))
        {
            SetGameObjectActive(false);
        }
    }

    public void SetGameObjectActive(bool active)
    {
        objectToToggle.SetActive(active);

        if (resetSelectionAfterClick)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
