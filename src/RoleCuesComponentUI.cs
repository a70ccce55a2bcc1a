/*
 * Only holds four labels: force, aim, spin and time.
 */
using UnityEngine;

public class RoleCuesComponentUI : MonoBehaviour
{
    public UILabel ForcePoint;
    public UILabel AimPoint;
    public UILabel SpinPoint;
    public UILabel TimePoint;
}
