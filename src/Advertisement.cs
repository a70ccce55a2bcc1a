/*
 * Holds one advert's url and openUI strings, plus the texture AdsConfigure downloads from url into
 * Tex.
 */
using UnityEngine;

public class Advertisement {
    private string _url;
    public string url
    {
        get { return _url; }
        set { _url = value; }
    }

    private string _openUI;
    public string openUI
    {
        get { return _openUI; }
        set { _openUI = value; }
    }
    
    public Texture2D Tex;
}
