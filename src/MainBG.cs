/*
 * Swaps the lobby background texture between the default and blurred images loaded from Resources.
 */
using UnityEngine;

public class MainBG : BaseUI
{

    public UITexture BG;

    public void ShowDefalutBG()
    {
        BG.mainTexture = Resources.Load("Texture/Menu/BackgroundLobby") as Texture2D;
    }
    public void ShowMatchingBG()
    {
        BG.mainTexture = Resources.Load("Texture/Menu/BackgroundBlurred") as Texture2D;
    }
}
