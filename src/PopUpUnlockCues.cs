/*
 * Fills and lays out a popup that lists the trophies and cues unlocked at a given level. Show
 * hides every cue and trophy item and plays the show tween. GetCuesData looks up the cues and
 * trophies for the level and picks one of five fixed layouts from how many of each there are. For
 * each layout it sets the background height, collider size, title, back button and panel
 * positions, and fills and shows only the items it uses. Hide and the close button both play the
 * hide tween, and PlayHideOutFinished then destroys the popup and tells an open BattleEndUI to
 * show its objects again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUpUnlockCues : BaseUI {
    public TweenPosition    ShowIn;
    public TweenPosition    HideOut;
    public TweenAlpha       MaskTweenAlpha;
    /// <summary>
    /// Trophy slots filled by SetTrophyPos: one trophy goes in slot 1, two go in slots 0 and 2, and
    /// three or more go in order from slot 0. The array must be at least as long as the trophy
    /// list.
    /// </summary>
    public UnlockLevelItem[]               TrophyTrans;
    /// <summary>
    /// Cue rows; layouts with two cues use entries 0 and 1, so at least two are needed.
    /// </summary>
    public UnlockCuesItem[] CuesTrans;

    /// <summary>
    /// Backing panels. Entry 0 is the top panel, shown in every layout, while 1 and 2 are turned on
    /// only when more rows are needed; with no trophies entry 0 sits behind the first cue.
    /// </summary>
    public UISprite[] NodeBG;

    public Transform      Back;
    public Transform      TitleObj;
    public UISprite       BG;
    public BoxCollider    BgCollider;
    public UILabel        Des;

    /// <summary>
    /// Hides every cue and trophy item, so only the items GetCuesData fills and re-enables are
    /// visible.
    /// </summary>
    public override void Show() {
        if (CuesTrans.Length > 0) {
            for (int i = 0; i < CuesTrans.Length; i++) {
                CuesTrans[i].gameObject.SetActive(false);
            }
        }
        for (int i2 = 0; i2 < this.TrophyTrans.Length; i2++) {
            this.TrophyTrans[i2].gameObject.SetActive(false);
        }
        ShowIn.PlayForward();
    }
    
    public override void Hide() {
        // Closing only starts the tween; the popup is destroyed in PlayHideOutFinished.
        HideOut.PlayForward();
    }

    public void OnPressCloseHandler() {
        HideOut.PlayForward();
    }

    /// <summary>
    /// Destroys this popup by its registered name, then asks an open BattleEndUI to show its
    /// objects again.
    /// </summary>
    public void PlayHideOutFinished() {
        UIManager.Instance.DestroyUI("PopUpUnlockCues");
        if (UIManager.Instance.ContainsUI("BattleEndUI")) {
            (UIManager.Instance.GetUI("BattleEndUI") as BattleEndUI).SetObjShow();
        }
    }

    /// <summary>
    /// Picks a layout from the trophy count and the cue count. Trophies only gives height 320; one
    /// trophy row plus one cue gives 512; trophies plus two cues gives 688; one cue alone gives
    /// 320; two cues alone gives 512. Any other mix, such as no trophies and no cues or more than
    /// two cues, matches no branch, and only Des visibility is set.
    /// </summary>
    public void GetCuesData(int level){
        List<CueConfigure> CuesList = MathHelper.Instance.findCuesWithLevel(level);
        List<SingleRoomUIInfoConfigure> trophyList = MathHelper.Instance.FindStageWithLevel(level);
        //descripTion  是否创建trophy
        if (trophyList.Count <= 0) {
            // The description is shown only when at least one trophy is unlocked.
            Des.gameObject.SetActive(false);
        }
        else {
            Des.gameObject.SetActive(true);
        }

        // Trophies but no cues: one short panel with the trophy row at y -30.
        if (trophyList.Count > 0 && CuesList.Count <= 0) {
            // The collider height is kept equal to BG.height so the whole panel stays clickable; z
            // is set to 0.
            BgCollider.size =new Vector3( BgCollider.size.x,320,0);
            BG.height = 320;
            SetTrophyPos(trophyList,-30);
 
            TitleObj.transform.localPosition = new Vector3(0,130,0);//TITLE
            // The back button sits at x 425 on the title's row, so it must be set after the title
            // is moved.
            Back.localPosition = new Vector3(425, TitleObj.transform.localPosition.y, 0);


            NodeBG[0].gameObject.SetActive(true);    //奖杯bg
            NodeBG[0].transform.localPosition = new Vector3(0,-60,0);
            NodeBG[1].gameObject.SetActive(false);
            NodeBG[2].gameObject.SetActive(false);
        }
        else if (trophyList.Count > 0 && CuesList.Count == 1) {
            //TITLE
            Des.transform.localPosition = new Vector3(0,145,0);
            //BG
            BG.height = 512;
            // One trophy row at y 80 above one cue row at y -150, with panels 0 and 1 behind them.
            BgCollider.size = new Vector3(BgCollider.size.x,512,0);


            //SHOP_OBJ
            SetTrophyPos(trophyList,80);
            //Cues_1
            CuesTrans[0].CuesIcon.mainTexture = ResourceCuesAsset(CuesList[0].ID);
            // The cue's localized name is used as a format string, and localized text 46 is filled
            // in as its argument.
            CuesTrans[0].Label.text = string.Format(JsonManager.Instance.languageConfigure[CuesList[0].Name], JsonManager.Instance.languageConfigure[46]);
            CuesTrans[0].transform.localPosition = new Vector3(CuesTrans[0].transform.localPosition.x, -150, 0);
            CuesTrans[0].gameObject.SetActive(true);

            CuesTrans[0].ForceLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Force);
            CuesTrans[0].AimLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Aim);
            CuesTrans[0].SpinLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Spin);
            CuesTrans[0].TimeLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Time);
            CuesTrans[0].TraceLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Trace);
            
            CuesTrans[0].CuesID = CuesList[0].ID;
            // A cue whose coin cost is 0 is priced in cash, shown with the "cash" sprite;
            // otherwise it is priced in coins with the "gold" sprite. Only the matching Cash or
            // Coins field is set, and the buy handler chooses its path from Coins.
            if (CuesList[0].CostCoins == 0) {
                CuesTrans[0].Icon.spriteName = "cash";
                CuesTrans[0].Cash = (int)CuesList[0].CostCash;
                CuesTrans[0].PriceLabel.text = CuesList[0].CostCash.ToString();
            }
            else {
                CuesTrans[0].PriceLabel.text = CuesList[0].CostCoins.ToString();
                CuesTrans[0].Icon.spriteName = "gold";
                CuesTrans[0].Coins = (int)CuesList[0].CostCoins;
            }
            // The title goes to 225, near the top of the 512-high panel; each layout places the
            // title closer to its panel's top edge as the panel grows.
            TitleObj.transform.localPosition = new Vector3(0,225,0);//TITLE
            

            NodeBG[0].gameObject.SetActive(true);    //奖杯bg
            NodeBG[0].transform.localPosition = new Vector3(0,50,0);
            NodeBG[1].gameObject.SetActive(true);
            NodeBG[1].transform.localPosition = new Vector3(0,-150,0);
            NodeBG[2].gameObject.SetActive(false);

            Back.localPosition = new Vector3(425, TitleObj.transform.localPosition.y, 0);

        }
        else if (trophyList.Count > 0 && CuesList.Count == 2) {
            //TITLE
            Des.transform.localPosition = new Vector3(0,230,0);
             //BG
            BG.height = 688;
            // Tallest layout: the trophy row at y 160, then cue rows at -60 and -250, with all
            // three panels on.
            BgCollider.size =   new Vector3(BgCollider.size.x,688,0);

            //SHOP_OBJ
            SetTrophyPos(trophyList,160);
            // Fills each cue row the same way as the single-cue case; only the row's y position
            // depends on the index.
            for (int i = 0; i < CuesList.Count; i++) {
                CuesTrans[i].CuesIcon.mainTexture = ResourceCuesAsset(CuesList[i].ID);
                CuesTrans[i].Label.text = string.Format(JsonManager.Instance.languageConfigure[CuesList[i].Name], JsonManager.Instance.languageConfigure[46]);
                if (i == 0) {
                    CuesTrans[i].transform.localPosition = new Vector3(CuesTrans[i].transform.localPosition.x, -60, 0);
                }
                else {
                    CuesTrans[i].transform.localPosition = new Vector3(CuesTrans[i].transform.localPosition.x, -250, 0);
                }
                CuesTrans[i].ForceLabel.text = JsonManager.Instance.GetAttributeStr( CuesList[i].Force);
                CuesTrans[i].AimLabel.text =  JsonManager.Instance.GetAttributeStr(CuesList[i].Aim);
                CuesTrans[i].SpinLabel.text =  JsonManager.Instance.GetAttributeStr(CuesList[i].Spin);
                CuesTrans[i].TimeLabel.text =  JsonManager.Instance.GetAttributeStr(CuesList[i].Time);
                CuesTrans[i].TraceLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[i].Trace);

                CuesTrans[i].CuesID = CuesList[i].ID;
                if (CuesList[i].CostCoins == 0) {
                    CuesTrans[i].PriceLabel.text = CuesList[i].CostCash.ToString();
                    CuesTrans[i].Icon.spriteName = "cash";
                    CuesTrans[i].Cash = (int)CuesList[i].CostCash;
                }
                else {
                    CuesTrans[i].PriceLabel.text = CuesList[i].CostCoins.ToString();
                    CuesTrans[i].Icon.spriteName = "gold";
                    CuesTrans[i].Coins = (int)CuesList[i].CostCoins;
                }
                CuesTrans[i].gameObject.SetActive(true);
            }
            // Title at 305 for the 688-high panel; the back button follows it on the next line.
            TitleObj.transform.localPosition = new Vector3(0, 305, 0);//TITLE
            Back.localPosition = new Vector3(425, TitleObj.transform.localPosition.y, 0);
            NodeBG[0].gameObject.SetActive(true);    //奖杯bg
            NodeBG[0].transform.localPosition = new Vector3(0, 133, 0);
            NodeBG[1].gameObject.SetActive(true);
            NodeBG[1].transform.localPosition = new Vector3(0,-57,0);
            NodeBG[2].gameObject.SetActive(true);
            NodeBG[2].transform.localPosition = new Vector3(0, -246, 0);
        }
        else if (trophyList.Count == 0 && CuesList.Count == 1) {
            //BG
            BG.height = 320;
            // No trophies and one cue: the cue row takes the trophy row's place at y -60 in the
            // short panel.
            BgCollider.size = new Vector3(BgCollider.size.x, 320, 0);

            CuesTrans[0].CuesIcon.mainTexture = ResourceCuesAsset(CuesList[0].ID);
            CuesTrans[0].Label.text = string.Format(JsonManager.Instance.languageConfigure[CuesList[0].Name], JsonManager.Instance.languageConfigure[46]);
            CuesTrans[0].transform.localPosition = new Vector3(CuesTrans[0].transform.localPosition.x, -60, 0);

            CuesTrans[0].ForceLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Force);
            CuesTrans[0].AimLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Aim);
            CuesTrans[0].SpinLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Spin);
            CuesTrans[0].TimeLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Time);
            CuesTrans[0].TraceLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[0].Trace);

            CuesTrans[0].CuesID = CuesList[0].ID;
            if (CuesList[0].CostCoins == 0) {
                CuesTrans[0].PriceLabel.text = CuesList[0].CostCash.ToString();
                CuesTrans[0].Icon.spriteName = "cash";
                CuesTrans[0].Cash = (int)CuesList[0].CostCash;
            }
            else {
                CuesTrans[0].PriceLabel.text = CuesList[0].CostCoins.ToString();
                CuesTrans[0].Icon.spriteName = "gold";
                CuesTrans[0].Coins = (int)CuesList[0].CostCoins;
            }
            CuesTrans[0].gameObject.SetActive(true);
            // Same title height as the trophy-only layout, since both use the 320-high panel.
            TitleObj.transform.localPosition = new Vector3( 0, 130, 0);

            NodeBG[0].gameObject.SetActive(true);    //奖杯bg
            NodeBG[0].transform.localPosition = new Vector3(0,-60,0);
            NodeBG[1].gameObject.SetActive(false);
            NodeBG[2].gameObject.SetActive(false);

            Back.localPosition = new Vector3(425, TitleObj.transform.localPosition.y, 0);
        }
        else if (trophyList.Count == 0 && CuesList.Count == 2) {
            //TITLE
            Des.transform.localPosition = new Vector3(0,145,0);
            //BG
            BG.height = 512;
            // No trophies and two cues: the same 512 panel as one trophy plus one cue, with cue
            // rows at 50 and -150.
            BgCollider.size = new Vector3(BgCollider.size.x, 512, 0);
            for (int i = 0; i < CuesList.Count; i++) {
                
                CuesTrans[i].CuesIcon.mainTexture = ResourceCuesAsset(CuesList[i].ID);
                CuesTrans[i].Label.text =  string.Format(JsonManager.Instance.languageConfigure[CuesList[i].Name], JsonManager.Instance.languageConfigure[46]);
                if (i == 0) {
                    CuesTrans[i].transform.localPosition = new Vector3(CuesTrans[i].transform.localPosition.x,50,0);
                }
                else {
                    CuesTrans[i].transform.localPosition = new Vector3(CuesTrans[i].transform.localPosition.x,-150,0);
                }
                CuesTrans[i].ForceLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[i].Force);
                CuesTrans[i].AimLabel.text =  JsonManager.Instance.GetAttributeStr(CuesList[i].Aim);
                CuesTrans[i].SpinLabel.text =  JsonManager.Instance.GetAttributeStr(CuesList[i].Spin);
                CuesTrans[i].TimeLabel.text =  JsonManager.Instance.GetAttributeStr(CuesList[i].Time);
                CuesTrans[i].TraceLabel.text = JsonManager.Instance.GetAttributeStr(CuesList[i].Trace);

                CuesTrans[i].CuesID = CuesList[i].ID;
                if (CuesList[i].CostCoins == 0) {
                    CuesTrans[i].PriceLabel.text = CuesList[i].CostCash.ToString();
                    CuesTrans[i].Icon.spriteName = "cash";
                    CuesTrans[i].Cash = (int)CuesList[i].CostCash;
                }
                else {
                    CuesTrans[i].PriceLabel.text = CuesList[i].CostCoins.ToString();
                    CuesTrans[i].Icon.spriteName = "gold";
                    CuesTrans[i].Coins = (int)CuesList[i].CostCoins;
                }
                 CuesTrans[i].gameObject.SetActive(true);
            }
            TitleObj.transform.localPosition = new Vector3( 0, 225, 0);
            NodeBG[0].gameObject.SetActive(true);    //奖杯bg
            NodeBG[0].transform.localPosition = new Vector3(0,50,0);
            NodeBG[1].gameObject.SetActive(true);
            NodeBG[1].transform.localPosition = new Vector3(0,-150,0);
            NodeBG[2].gameObject.SetActive(false);

             Back.localPosition = new Vector3(425, TitleObj.transform.localPosition.y, 0);
        }
    }

    /// <summary>
    /// Puts each trophy in a slot, setting its icon sprite, trophy name and city name, and moves
    /// every used slot to height posY. An empty list leaves all slots as they are.
    /// </summary>
    private void SetTrophyPos (List<SingleRoomUIInfoConfigure> singleIndex,float posY) {
        if (singleIndex.Count > 0) {
            // A single trophy uses the middle slot 1 so it appears centred.
            if (singleIndex.Count == 1) {
                TrophyTrans[1].Icon_8Ball.spriteName = singleIndex[0].CupId.ToString();
                // CupId is both the sprite name and the key into ringConfigure, and the ring's
                // name id is then localized.
                TrophyTrans[1].TrophyLabel.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.ringConfigure[singleIndex[0].CupId].RingName];
                TrophyTrans[1].CityLabel.text = JsonManager.Instance.languageConfigure[singleIndex[0].CityName];
                TrophyTrans[1].transform.localPosition = new Vector3(TrophyTrans[1].transform.localPosition.x, posY, 0);
                TrophyTrans[1].gameObject.SetActive(true);
            }else if( singleIndex.Count == 2){
                // Two trophies use the outer slots 0 and 2, leaving the middle empty.
                TrophyTrans[0].Icon_8Ball.spriteName = singleIndex[0].CupId.ToString();
                TrophyTrans[0].TrophyLabel.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.ringConfigure[singleIndex[0].CupId].RingName];
                TrophyTrans[0].CityLabel.text = JsonManager.Instance.languageConfigure[singleIndex[0].CityName];
                TrophyTrans[0].transform.localPosition = new Vector3(TrophyTrans[0].transform.localPosition.x, posY, 0);
                TrophyTrans[0].gameObject.SetActive(true);

                TrophyTrans[2].Icon_8Ball.spriteName = singleIndex[1].CupId.ToString();
                TrophyTrans[2].TrophyLabel.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.ringConfigure[singleIndex[1].CupId].RingName];
                TrophyTrans[2].CityLabel.text = JsonManager.Instance.languageConfigure[singleIndex[1].CityName];
                TrophyTrans[2].transform.localPosition = new Vector3(TrophyTrans[2].transform.localPosition.x, posY, 0);
                TrophyTrans[2].gameObject.SetActive(true);
            }else{
                // Three or more trophies fill slots in list order from 0.
                for (int i = 0; i < singleIndex.Count; i++) {
                    TrophyTrans[i].Icon_8Ball.spriteName = singleIndex[i].CupId.ToString();
                    TrophyTrans[i].TrophyLabel.text = JsonManager.Instance.languageConfigure[JsonManager.Instance.ringConfigure[singleIndex[i].CupId].RingName];
                    TrophyTrans[i].CityLabel.text = JsonManager.Instance.languageConfigure[singleIndex[i].CityName]; 
                    TrophyTrans[i].transform.localPosition = new Vector3(TrophyTrans[i].transform.localPosition.x, posY, 0);
                    TrophyTrans[i].gameObject.SetActive(true);
                }
            }
        }
    }
    private Texture2D ResourceCuesAsset(int id) {
        // Loads the cue texture named by its id from a Resources folder, for example
        // "Texture/Cues/12" for id 12.
        return Resources.Load<Texture2D>("Texture/Cues/" + id);
    }
}
