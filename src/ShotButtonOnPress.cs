/*
 * Mirrors the NGUI press state of this button into the cue controller's IsShotButton flag.
 */
using UnityEngine;

public class ShotButtonOnPress : MonoBehaviour {

    void OnPress(bool  isPressed)
    {
      if(isPressed)
      {
          NewGameManager.Instance.m_kTableController.CueController.IsShotButton = true;
      }
      else
      {
          NewGameManager.Instance.m_kTableController.CueController.IsShotButton = false;
      }
    }
}
