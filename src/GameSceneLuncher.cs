/*
 * Runs when a table scene starts. It reports match-start analytics chosen by the game type and
 * login state held in the DataManager singleton, which is set before the scene loads. Outside the
 * tutorial it then preloads ads and builds the in-game HUD. Every start is counted under the "all"
 * label. When Eventmanager reports state 1, the same checks repeat under "firstin", so that start
 * is counted twice.
 */
using System;
using UnityEngine;
using PlayerIOClient;
using PlayerIOHelper;
using System.Xml.XPath;
using Protocol;
using NGUI3DHelper;

using SkillAmount = Protocol.AlterAngleCueInGame.Types.SkillAmount;
using EffectConf = Protocol.AlterAngleCueInGame.Types.EffectConf;
using SkillData = Protocol.RltAlterAngleCueInGame.Types.SkillData;
using Effect = Protocol.RltAlterAngleCueInGame.Types.Effect;

using Vector3 = UnityEngine.Vector3;

public class GameSceneLuncher: MonoBehaviour {
    public GameSceneLuncher()
    {
    }
    void Start()
    {
        // The string concatenation sends the screen name "BattleStart7".
        AnalyticsManager.Instance.LogScreen("BattleStart" + 7);
        // The version switch mask and login state are logged on every start, whatever the game
        // type.
        AnalyticsManager.Instance.CustomEvent("Log","Version", "Mask:" + DataManager.Instance.VersionConf.SwitchMask + ";Mode:" + DataManager.Instance.LoginState, 1);
        // Online 8-ball and online side pocket share the one "battlestart_8ball" counter.
        if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
        {
            AnalyticsManager.Instance.CustomEvent("number", "battlestart_8ball", "all", 1);
        }

        // Offline types are split by login state: OfflineTest counts as practice and Offline
        // counts as offline; any other login state logs nothing for these types. For example,
        // Offline8Ball with OfflineTest logs "battlestart_pratice_8ball".
        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            if (DataManager.Instance.LoginState == LoginType.OfflineTest)
            {
                AnalyticsManager.Instance.CustomEvent("number", "battlestart_pratice_8ball", "all", 1);
            }
        }

        if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
        {
            AnalyticsManager.Instance.CustomEvent("number", "battlestart_snooker", "all", 1);
        }

        if (DataManager.Instance.GameType == GameType.OfflineSnooker)
        {
            if (DataManager.Instance.LoginState == LoginType.OfflineTest)
            {
                AnalyticsManager.Instance.CustomEvent("number", "battlestart_pratice_snooker", "all", 1);
            }
        }

        if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OffLineSidePocket)
        {
            if (DataManager.Instance.LoginState == LoginType.Offline)
            {
                AnalyticsManager.Instance.CustomEvent("number", "battlestart_offline_8ball", "all", 1);
            }
        }

        if (DataManager.Instance.GameType == GameType.OfflineSnooker)
        {
            if (DataManager.Instance.LoginState == LoginType.Offline)
            {
                AnalyticsManager.Instance.CustomEvent("number", "battlestart_offline_snooker", "all", 1);
            }
        }

        // The tutorial is counted whatever the login state.
        if (DataManager.Instance.GameType == GameType.TutorialMode)
        {
            AnalyticsManager.Instance.CustomEvent("number", "battlestart_tutorial", "all", 1);
        }

        // This block mirrors the checks above with the label "firstin" instead of "all".
        if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
        {
            if (DataManager.Instance.GameType == GameType.SingleOnline8Ball || DataManager.Instance.GameType == GameType.SingleOnLineSidePocket)
            {
                AnalyticsManager.Instance.CustomEvent("number", "battlestart_8ball", "firstin", 1);
            }

            if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OffLineSidePocket)
            {
                if (DataManager.Instance.LoginState == LoginType.OfflineTest)
                {
                    AnalyticsManager.Instance.CustomEvent("number", "battlestart_pratice_8ball", "firstin", 1);
                }
            }

            if (DataManager.Instance.GameType == GameType.SingleOnlineSnooker)
            {
                AnalyticsManager.Instance.CustomEvent("number", "battlestart_snooker", "firstin", 1);
            }

            if (DataManager.Instance.GameType == GameType.OfflineSnooker)
            {
                if (DataManager.Instance.LoginState == LoginType.OfflineTest)
                {
                    AnalyticsManager.Instance.CustomEvent("number", "battlestart_pratice_snooker", "firstin", 1);
                }
            }

            if (DataManager.Instance.GameType == GameType.Offline8Ball || DataManager.Instance.GameType == GameType.OffLineSidePocket)
            {
                if (DataManager.Instance.LoginState == LoginType.Offline)
                {
                    AnalyticsManager.Instance.CustomEvent("number", "battlestart_offline_8ball", "firstin", 1);
                }
            }

            if (DataManager.Instance.GameType == GameType.OfflineSnooker)
            {
                if (DataManager.Instance.LoginState == LoginType.Offline)
                {
                    AnalyticsManager.Instance.CustomEvent("number", "battlestart_offline_snooker", "firstin", 1);
                }
            }

            if (DataManager.Instance.GameType == GameType.TutorialMode)
            {
                AnalyticsManager.Instance.CustomEvent("number", "battlestart_tutorial", "firstin", 1);
            }
        }

        // The tutorial gets no ads and no HUD panels, so tutorial code cannot rely on these UIs
        // existing.
        if (DataManager.Instance.GameType != GameType.TutorialMode)
        {
            NativeAdsManager.Instance.LoadAds(1);
            NativeAdsManager.Instance.LoadAds(3);
            InterstitialAdsManager.Inastance.Load();
            // Each HUD panel is parented to a screen-corner anchor held by UIManager.
            UIManager.Instance.CreateUI("GameSceneTopPlayerInfoUI", UIManager.Instance.LeftTop, true);
            UIManager.Instance.CreateUI("GameSceneLeftTopUI", UIManager.Instance.LeftTop, true);
            UIManager.Instance.CreateUI("GameSceneLetrodUI", UIManager.Instance.RightBottom, true);
            UIManager.Instance.CreateUI("GameSceneRightTopUI", UIManager.Instance.RightTop, true);
            UIManager.Instance.CreateUI("CueForceUI", UIManager.Instance.LeftBottom, true);
            UIManager.Instance.CreateUI("AngleFinetune", UIManager.Instance.RightBottom, true);
            UIManager.Instance.CreateUI("GameTips2UI", UIManager.Instance.LeftTop, true);
        }
    }
}
