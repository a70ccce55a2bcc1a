/*
 * Runs a weighted prize wheel popup. Show fills each WrapItem from the static TurntablesList
 * strings and slides the panel in. OnClick calls Roll, which draws a random number, picks a slot
 * by cumulative ItemRank and attaches a TweenRotation that spins mRoolPanel to the middle of that
 * slot. When the tween ends, DesTween either sends the prize through the server session or, for
 * type 0, goes through the ad path, and GetReward then shows the result and re-enables the button.
 * ISPlayFinish and isPause gate spins: Roll clears both and GetReward sets both again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LuckyBigTurntable : BaseUI
{
    /// <summary>
    /// Static, so the data can be set before this popup exists; Init copies entry i into
    /// WrapItemsList[i].
    /// </summary>
    public static TurntableList TurntablesList = new TurntableList();

    public TweenPosition ShowIn;
    public TweenPosition HideOut;
    public TweenAlpha MaskAlpha;

    public TweenRotation needle;
    public GameObject mRoolPanel;
    public List<WrapItem> WrapItemsList = new List<WrapItem>();

    public int RewardIndex;
    /// <summary>
    /// The spin in progress, kept so DesTween can destroy the component once it finishes.
    /// </summary>
    private TweenRotation mNowTween;

    private bool isPause = true;

    public GameObject StartObj;
    public GameObject WaitObj;

    public UILabel RewardLable;
    public UISprite RewardIcon;
    public GameObject RewardObj;

    bool ISPlayFinish = true;
    public UIButton StartBtn;


    public override void Show()
    {
        RewardObj.SetActive(false);
      
        SetBtnShow();
        Init();
        ShowIn.PlayForward();
        MaskAlpha.PlayForward();
    }



    public override void Hide()
    {
    
        HideOut.PlayForward();
        MaskAlpha.PlayReverse();
        
    }

    public void OnClick()
    {
        // Both flags are true only between GetReward and the next Roll, so clicks during a spin or
        // during the 0.5 s reward delay are ignored.
        if (ISPlayFinish && isPause)
        {
            Roll();
        }
    }




    /// <summary>
    /// Polls every frame so the start control appears as soon as an ad finishes loading; SetActive
    /// is called only when the state actually differs.
    /// </summary>
    void Update()
    {
        if (AdmobHelper.Instance.IsLoaded())
        {
            if (!StartObj.activeSelf)
            {
                StartObj.SetActive(true);
                WaitObj.SetActive(false);
            }
            
        }
        else
        {
            if (StartObj.activeSelf)
            {
                StartObj.SetActive(false);
                WaitObj.SetActive(true);
            }
         
        }
    }

    void Init()
    {
        if (TurntablesList.list != null)
        {
            if (TurntablesList.list.Count > 0)
            {
                // WrapItemsList must hold at least as many entries as the list, or the indexing
                // throws.
                for (int i = 0; i < TurntablesList.list.Count; i++)
                {
                    WrapItemsList[i].Init(TurntablesList.list[i]);
                }
            }
        }
    }

    void SetBtnShow()
    {

        if (AdmobHelper.Instance.IsLoaded())
        {
            StartObj.SetActive(true);
            WaitObj.SetActive(false);
        }
        else
        {
            StartObj.SetActive(false);
            WaitObj.SetActive(true);
        }
    }


    void Roll()
    {
        Eventmanager.Instance.AddState(EventState.PLAY_ADS);
        AnalyticsManager.Instance.CustomEvent("ingame", "luckyads", "all", 1);
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN | EventState.PLAY_ADS))
        {
            AnalyticsManager.Instance.CustomEvent("ingame", "luckyads", "firstin", 1);

        }

        // Reset to fixed positions because GetReward shifts the icon right by half the label
        // width; without this reset, each spin would add another shift.
        RewardIcon.transform.localPosition = new Vector3(10, 0, 0);
        RewardLable.transform.localPosition = new Vector3(-25, 0, 0);
        RewardObj.SetActive(false);

        int allRank = 10000;

        // Weighted draw: ranNum is 0..9999 and the slots claim consecutive ranges of width
        // ItemRank. With ranks 5000, 3000 and 2000, a draw of 6200 passes 5000, stops at the
        // running total 8000 and picks slot 1.
        int ranNum = UnityEngine.Random.Range(0, allRank);
       
        
        int tempRank = 0;

        for (int i = 0; i < WrapItemsList.Count; i++)
        {
            tempRank = tempRank + WrapItemsList[i].ItemRank;
            if (ranNum <= tempRank)
            {
                RewardIndex = i;

                // Midpoint of the slot's arc: MinAngle 30 and MaxAngle 90 give (90-30)/2+30 = 60.
                float halfAngle = (WrapItemsList[i].MaxAngle - WrapItemsList[i].MinAngle) / 2;

                halfAngle = halfAngle + WrapItemsList[i].MinAngle;


                TweenRotation tween = mRoolPanel.AddComponent<TweenRotation>();

                // Euler z is reported in 0..360; values above 180 become their negative
                // equivalent, so 300 starts the tween at -60.
                if (needle.transform.localEulerAngles.z > 180)
                {
                    tween.from = new Vector3(0, 0, -(360 - needle.transform.localEulerAngles.z));

                }
                else { tween.from = new Vector3(0, 0, needle.transform.localEulerAngles.z);}
                
                // The duration also sets the number of turns: 5 seconds gives 5*360+60 = 1860
                // degrees for the example slot, five full turns ending on its midpoint.
                tween.duration = 5f;
                tween.to = new Vector3(0, 0, tween.duration * 360 + halfAngle);

                tween.callWhenFinished = "DesTween";


                tween.onFinished.Add(new EventDelegate(DesTween));

                // Reuses the needle's easing curve for the spin.
                tween.animationCurve = needle.animationCurve;
                tween.Play(true);

                ISPlayFinish = false;

                mNowTween = tween;

                isPause = false;

                // Turns off both the button's interactive state and the component until GetReward
                // turns them back on.
                StartBtn.isEnabled = false;
                StartBtn.enabled = false;
                break;


            }



        }
        



    }


    /// <summary>
    /// Type 1 pays ItemNum coins, 2 pays cash and 3 pays boxes, sent to the server as the
    /// AssetStruct string. Type 0 grants nothing here and goes through WaitLoadAds instead.
    /// </summary>
    void DesTween()
    {

        Destroy(mNowTween);

        if (WrapItemsList[RewardIndex].ItemType != 0)
        {
           AssetStruct assetTemp = new AssetStruct();

            if (WrapItemsList[RewardIndex].ItemType == 1)
            {
                assetTemp.addCoins(WrapItemsList[RewardIndex].ItemNum);
            }

            else if (WrapItemsList[RewardIndex].ItemType == 2)
            {
                assetTemp.addCash(WrapItemsList[RewardIndex].ItemNum);
            }

            else if (WrapItemsList[RewardIndex].ItemType == 3)
            {
                assetTemp.addBox(WrapItemsList[RewardIndex].ItemNum);
            }
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqGetTurntableReward(assetTemp.ToString());
            SetBtnShow();

            StartCoroutine(GetReward()); 
        }
        else
        {
          
            StartCoroutine(WaitLoadAds());   
        }
        







    }


    public void OnCloseHandler()
    {
        UIManager.Instance.Hide("LuckyBigTurntable");
 
    }
    public void PlayHideOutFinished()
    {

        // Destroys the popup under the same name that OnCloseHandler hides.
        UIManager.Instance.DestroyUI("LuckyBigTurntable");

    
    }

    /// <summary>
    /// Waits 0.5 s after the spin, then unlocks the next spin and shows the prize. The label uses
    /// language entry 696, formatted with 1 for type 0 or with ItemNum otherwise, and the icon
    /// copies the slot's sprite.
    /// </summary>
    IEnumerator GetReward()
    {
        yield return new WaitForSeconds(0.5f);
        ISPlayFinish = true;
        isPause = true;
        StartBtn.isEnabled = true;
        StartBtn.enabled = true;
        AudioManager.Instance.PlaySound(19);

        RewardObj.SetActive(true);
        if (WrapItemsList[RewardIndex].ItemType == 0)
        {
            RewardLable.text = string.Format(JsonManager.Instance.languageConfigure[696], 1);
        }
        else
            RewardLable.text = string.Format(JsonManager.Instance.languageConfigure[696], WrapItemsList[RewardIndex].ItemNum);
        RewardIcon.spriteName = WrapItemsList[RewardIndex].Icon.spriteName;


        // Moves the icon right by half the label's width from the position Roll set, so the icon
        // and the text sit side by side.
        RewardIcon.transform.localPosition = new Vector3(RewardIcon.transform.localPosition.x + RewardLable.width / 2, RewardIcon.transform.localPosition.y, RewardIcon.transform.localPosition.z);
       

    }


    /// <summary>
    /// Starts GetReward first so the prize panel runs its 0.5 s delay in parallel; after the same
    /// delay, the ad is shown unless a BattleEndUI is open.
    /// </summary>
    IEnumerator WaitLoadAds()
    {
   
         StartCoroutine(GetReward()); 
        yield return new WaitForSeconds(0.5f);
        SetBtnShow();
        if (!UIManager.Instance.ContainsUI("BattleEndUI"))
        {
           AdmobHelper.Instance.ShowAds();
        }
     
    }



}
