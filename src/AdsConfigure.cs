/*
 * Loads the advert list and hands one random advert, with its image already downloaded, to a
 * caller. LoadOneRandomAd runs the private Load, which passes AdsList to TableBase's generic
 * loader for the arr field of the ads record. It then picks one entry and downloads its url
 * through a coroutine run on UIManager.
 */
using PlayerIOClient;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsConfigure : TableBase {
    
    public List<Advertisement> AdsList;

    private void Load(Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        if (AdsList == null)
        {
            AdsList = new List<Advertisement>();
        }

        Load<Advertisement>(AdsList, "arr", typeof(Advertisement), "ads", callback, errorCallBack);
    }
    
    public void LoadOneRandomAd(Callback<Advertisement> callback)
    {
        Load(() =>
        {
            if (AdsList == null || AdsList.Count == 0) return;
            // Integer Random.Range excludes Count, so any index from 0 to Count - 1 can be chosen.
            Advertisement ad = AdsList[Random.Range(0, AdsList.Count)];
            UIManager.Instance.StartCoroutine(loadTex(ad.url, (tex) => { ad.Tex = tex; callback(ad); }));
        }, null);
    }
    
    IEnumerator loadTex(string path,Callback<Texture2D> callback)
    {
        WWW www = new WWW(path);
        yield return www;
        // The callback runs only when the download finished without an error message.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            callback(www.texture);
        }
    }
}
