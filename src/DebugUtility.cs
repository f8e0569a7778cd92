using UnityEngine;

public static class DebugUtility
{
    public static void HandleErrorIfNullFindObject<TO, TS>(Object obj, Component source)
    {
        if (obj == null)
        {
            Debug.LogError(typeof(TS) + " on " + source.name + " found no " + typeof(TO) + " in the scene");
        }
    }

    public static void HandleErrorIfNullGetComponent<TO, TS>(Component component, Component source, GameObject onObject)
    {
        if (component == null)
        {
            Debug.LogError(typeof(TS) + " on " + source.name + " found no " + typeof(TO) + " on " + onObject.name);
        }
    }
}
