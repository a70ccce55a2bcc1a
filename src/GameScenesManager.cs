/*
 * A lazily created singleton that loads scenes asynchronously behind a LoadingUI and runs a
 * preload step chosen by the target scene. The public LoadScene picks GameScenePreLoader for the
 * three table scenes and MainScenePreLoader for any other scene, then calls the private LoadScene.
 * The private LoadScene runs the preload, resets popup bookkeeping, starts the load with
 * activation held, and gives the end callback to LoadingUI. While asyncOpera is non-null, a new
 * request is queued instead of loaded, and UpdateForNextScene replays it later. The Start*Mode
 * methods set GameType first, and their callbacks configure the match once the scene is ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayerIOClient;
using UnityEngine.SceneManagement;
using NGUI3DHelper;
using Protocol;

using ProductConfigure = Protocol.ConfigureList.Types.ProductConfigure;

public class GameScenesManager
{
    private static GameScenesManager _instance;
    /// <summary>
    /// The end and preload callbacks saved with a queued nextScene, so that UpdateForNextScene can
    /// replay the whole request.
    /// </summary>
    private System.Action tempEnd;
    private System.Action tempPreLoad;
    /// <summary>
    /// Non-null from the moment a load starts; this class never resets it, so new loads are only
    /// started directly after it is set back to null.
    /// </summary>
    public AsyncOperation asyncOpera;

    //Scene
    public const string GameScene = "PhysicsTest";
    /// <summary>
    /// GameScene, SnookerScene and SideScene are the table scenes that use GameScenePreLoader;
    /// every other name uses MainScenePreLoader.
    /// </summary>
    public const string SnookerScene = "Snooker";
    public const string MainScene = "GameStart";
    public const string SideScene = "SideScene";

    public static GameScenesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameScenesManager();
            }
            return GameScenesManager._instance;
        }
    }

    //场景名称
    private string nextScene = string.Empty;
    /// <summary>
    /// The scene whose load most recently started; a request for this same name during a load is
    /// dropped, not queued.
    /// </summary>
    private string nowScene = string.Empty;

    /// <summary>
    ///  if has a scene wating for loading, however now it is loading, when it is finish loading, it will restart
    /// </summary>
    public void UpdateForNextScene()
    {
        // This does nothing while a load is running or when no scene is queued.
        if (!string.IsNullOrEmpty(this.nextScene) && this.asyncOpera == null)
        {
            this.LoadScene(tempPreLoad, this.nextScene, tempEnd);
        }
    }

    private void LoadScene(System.Action preLoad, string sceneName, System.Action end)
    {
        // When idle, the load starts at once; otherwise the request falls to the queue branch.
        if (this.asyncOpera == null)
        {
            /*在切换场景的时候向argentina发送一次请求，给服务器下一次使用*/
            NotificationPushHelper.Instance.AltamobLoadAds();
            AdmobHelper.Instance.DestroyAds();
            nowScene = sceneName;
            // The queue is cleared here so a later UpdateForNextScene call cannot start this scene
            // a second time.
            this.nextScene = string.Empty;
            // The preload runs synchronously before the load begins, so the state it sets, such as
            // NewGameManager.InitGame, is in place before the new scene's scripts run.
            preLoad.Invoke();

            // The popup stack and count are reset so the new scene starts with no open menus
            // recorded.
            PopUpMenuBaseUI.OpenedMenuStack.Clear();
            PopUpMenuBaseUI.Counts = 0;
            this.asyncOpera = SceneManager.LoadSceneAsync(sceneName);
            // Unity halts an async load at 0.9 progress until allowSceneActivation becomes true;
            // this class never sets it, and LoadingUI receives the end callback.
            this.asyncOpera.allowSceneActivation = false;       // 防止加载完立马解锁场景显示
            UIManager.Instance.CreateUI("LoadingUI");
            (UIManager.Instance.GetUI("LoadingUI") as LoadingUI).SetCallBack(end);
        }
        else if (sceneName != nowScene)
        {
            // Only the latest queued request is kept; a second request made during a load
            // overwrites the scene name and both callbacks.
            this.nextScene = sceneName;
            tempPreLoad = preLoad;
            tempEnd = end;
        }
    }

    public void LoadScene(string scene, System.Action end)
    {
        // Pending gold and diamond entries are cleared before every scene change, whichever scene
        // is requested.
        RemoveGoldAndDiamondData();
        if (scene == GameScene || scene == SnookerScene || scene == SideScene)
        {
                this.LoadScene(GameScenePreLoader, scene, end);
            
        }
        else
           {
            this.LoadScene(MainScenePreLoader, scene, end);
        }
   }

    private void RemoveGoldAndDiamondData()
    {
           if(GoldAndDiamongManager.Instance.DataList.Count>0)
           { 
              for (int i = GoldAndDiamongManager.Instance.DataList.Count - 1; i >= 0; i--)
               {
                 GoldAndDiamongManager.Instance.Remove(GoldAndDiamongManager.Instance.DataList[i]);
               }
           } 
    }
    /// <summary>
    /// Every type except Offline8Ball, OfflineSnooker and TutorialMode logs the player's level, for
    /// example "level5". OffLineSidePocket is not in that list, so it logs the level too.
    /// </summary>
    private void GameScenePreLoader()
    {
        if(DataManager.Instance.GameType != GameType.Offline8Ball && DataManager.Instance.GameType != GameType.OfflineSnooker && DataManager.Instance.GameType != GameType.TutorialMode)
        {
            AnalyticsManager.Instance.CustomEvent("log", "info", "level" + PlayerDataManager.Instance.currRoledata.userbase.Level, 1);
        }
        
        AudioManager.Instance.StopBGM();
        // The game is initialized before the table scene loads, so the scene's launcher finds
        // NewGameManager ready.
        NewGameManager.Instance.InitGame();
    }

    /// <summary>
    /// The analytics room is cleared and the background music stopped when returning to a non-table
    /// scene.
    /// </summary>
    private void MainScenePreLoader()
    {
        AnalyticsManager.Instance.SetRoom(null);
        AudioManager.Instance.StopBGM();

    }

    /// <summary>
    /// GameType is set before LoadScene so that GameScenePreLoader and the scene's launcher both
    /// see OfflineSnooker. The callback runs once LoadingUI calls it.
    /// </summary>
    public void StartSnookerOffLineMode(bool stander = true)
    { 
        DataManager.Instance.GameType = GameType.OfflineSnooker;
        this.LoadScene(SnookerScene, () =>
        {
            DataManager.Instance.IsMyTurn = true;
            NewGameManager.Instance.CanControlCue = true;
            // The opponent is a fresh RoleData with a fixed profile: icon "X", cue 400, level 1,
            // nickname "AI".
            PlayerDataManager.Instance.netWorkRoledata = new RoleData();
            PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl = "X";
            PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue = 400;
            PlayerDataManager.Instance.netWorkRoledata.userbase.Level = 1;
            PlayerDataManager.Instance.netWorkRoledata.userbase.NickName = "AI";

            NewGameManager.Instance.PlayWithAI = true;
            // Each offline match starts with no shot taken and zero cue force.
            NewGameManager.Instance.Shoted = false;
            DataManager.Instance.CueForceValue = 0f;
            ClientServer.Instance.CalculateAtrribute(0,true);
            if (!stander)
            {
                // With stander false, the nine balls at indices 7 through 15 are marked out,
                // hidden along with their shadow and light, and removed from the not-in-hole list,
                // which leaves a reduced rack.
                for (int i = 7; i <= 15; i++)
                {
                    NewGameManager.Instance.m_kTableController.AllBallsList[i].ballIsOut = true;
                    NGUITools.SetActive(NewGameManager.Instance.m_kTableController.AllBallsList[i].ShadowTrans.gameObject, false);
                    NGUITools.SetActive(NewGameManager.Instance.m_kTableController.AllBallsList[i].LightTrans.gameObject, false);
                    NGUITools.SetActive(NewGameManager.Instance.m_kTableController.AllBallsList[i].gameObject, false);
                    NewGameManager.Instance.m_kTableController.RemoveBallFromNotInHoleList(
                        NewGameManager.Instance.m_kTableController.AllBallsList[i]);
                }
            }


        });
    }

    /// <summary>
    /// The same setup as the offline snooker match, but on GameScene with GameType Offline8Ball and
    /// no rack option.
    /// </summary>
    public void Start8BallOffLineMode()
    {
        DataManager.Instance.GameType = GameType.Offline8Ball;
        this.LoadScene(GameScene, () =>
        {
            DataManager.Instance.IsMyTurn = true;
            NewGameManager.Instance.CanControlCue = true;
            PlayerDataManager.Instance.netWorkRoledata = new RoleData();
            PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl = "X";
            PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue = 400;
            PlayerDataManager.Instance.netWorkRoledata.userbase.Level = 1;
            PlayerDataManager.Instance.netWorkRoledata.userbase.NickName = "AI";

            NewGameManager.Instance.PlayWithAI = true;
            NewGameManager.Instance.Shoted = false;
            DataManager.Instance.CueForceValue = 0f;
            ClientServer.Instance.CalculateAtrribute(0,true);

        });
    }

    /// <summary>
    /// Sets GameType to OffLineSidePocket and loads SideScene, with the same AI opponent setup as
    /// the other offline modes.
    /// </summary>
    public void Start9BallOffLineMode()
    {
        DataManager.Instance.GameType = GameType.OffLineSidePocket;
        this.LoadScene(SideScene, () =>
        {
            DataManager.Instance.IsMyTurn = true;
            NewGameManager.Instance.CanControlCue = true;
            PlayerDataManager.Instance.netWorkRoledata = new RoleData();
            PlayerDataManager.Instance.netWorkRoledata.userbase.IconUrl = "X";
            PlayerDataManager.Instance.netWorkRoledata.userbase.UsingCue = 400;
            PlayerDataManager.Instance.netWorkRoledata.userbase.Level = 1;
            PlayerDataManager.Instance.netWorkRoledata.userbase.NickName = "AI";

            NewGameManager.Instance.PlayWithAI = true;
            NewGameManager.Instance.Shoted = false;
            DataManager.Instance.CueForceValue = 0f;
            ClientServer.Instance.CalculateAtrribute(0,true);

        });
    }

    /// <summary>
    /// Unlike the offline modes, the tutorial leaves PlayWithAI false and uses a default RoleData
    /// with no AI profile. Screens are logged both when the load is requested and when it finishes.
    /// </summary>
    public void StartTutorialMode()
    {
        DataManager.Instance.GameType = GameType.TutorialMode;
        AnalyticsManager.Instance.LogScreen("LoadTuto");
        this.LoadScene(GameScene, () =>
        {
            DataManager.Instance.IsMyTurn = true;
            NewGameManager.Instance.CanControlCue = true;

            NewGameManager.Instance.PlayWithAI = false;
            NewGameManager.Instance.Shoted = false;
            DataManager.Instance.CueForceValue = 0f;
            ClientServer.Instance.CalculateAtrribute(0,true);
            PlayerDataManager.Instance.netWorkRoledata = new RoleData();
            AnalyticsManager.Instance.LogScreen("TutoLoadFinish");

        });
    }

    /// <summary>
    /// Returns the main menu to its logged-out look without loading a scene. The three corner
    /// panels are always destroyed, the centre panels only if they exist, and MainBG is kept and
    /// reset to its default background.
    /// </summary>
    public void LogOut()
    {

        UIManager.Instance.DestroyUI("MainLeftTopUI");
        UIManager.Instance.DestroyUI("MainRightTopUI");
        UIManager.Instance.DestroyUI("MainLeftBottomUI");
        if (UIManager.Instance.ContainsUI("MainCenter2DUI"))
        {
            UIManager.Instance.DestroyUI("MainCenter2DUI");
        }
        if (UIManager.Instance.ContainsUI("MainSingleMatch3DUI"))
        {
            UIManager.Instance.DestroyUI("MainSingleMatch3DUI");
        }
        if (UIManager.Instance.ContainsUI("MainBG"))
        {
        (UIManager.Instance.GetUI("MainBG") as MainBG).ShowDefalutBG(); 
        }
    }
}
