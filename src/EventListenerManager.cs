/*
 * Keeps the first instance alive across scene loads; later copies find the static flag set and
 * destroy themselves.
 */
using UnityEngine;

public class EventListenerManager : MonoBehaviour
{
    public static bool Instance = false;
    void Awake()
    {
        if (!Instance)
        {
            Instance = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }


}
