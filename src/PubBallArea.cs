using UnityEngine;

public class PubBallArea : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviours itself; this constructor has no effect on the scene.
    /// </summary>
    public PubBallArea()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
