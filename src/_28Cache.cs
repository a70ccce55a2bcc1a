/*
 * Records its object's starting world position in Awake, reachable through the static instane.
 */
using UnityEngine;

public class _28Cache : MonoBehaviour {
    public static _28Cache instane;

    public Vector3 position;

    private void Awake() {
        instane = this;
        position = transform.position;
    }
}
