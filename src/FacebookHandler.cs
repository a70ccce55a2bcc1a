/*
 * Connects the game to the Facebook SDK and to the PlayerIO BigDB for login, profile, app requests
 * and the in-game friend list. A successful login hands back the access token, then fetches
 * incoming app requests and the friend list. The request callbacks fill FacebookFriendMsgList,
 * from which invite senders and thank-you counts are derived; challenge requests lead to joining a
 * room. The friend list feeds a chain of sequential BigDB loads (Facebook id to server id, server
 * id to UserBase record, then to contest totals), where each step starts the next from its
 * callback. The Mark fields and allMark are set as each asynchronous stage finishes, and the
 * static Instance gives access to the handler.
 */
using Facebook.Unity;
using PlayerIOClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Being a MonoBehaviour lets the handler start the coroutines that wait between friend-loading
/// stages and receive the application pause callback.
/// </summary>
public class FacebookHandler : MonoBehaviour
{
    /// <summary>
    /// Static token string, empty until a login succeeds; it is set only after the login callback
    /// has already received the token object.
    /// </summary>
    public static string acToken = string.Empty;
    /// <summary>
    /// Request-type tags written before an '&amp;' at the start of each app request's data field:
    /// thanks use 1, invites 0 and challenges 2. GetApprequestsCallBackChallenge reads the tag back
    /// to pick out challenges.
    /// </summary>
    private int ReqThanks = 1;
    private int ReqInvite = 0;
    private int ReqChallenge = 2;
    /// <summary>
    /// Assigned in Awake only on the path that calls FB.Init; static callers and delegates in this
    /// class reach the handler through it.
    /// </summary>
    public static FacebookHandler Instance;
    private static List<FacebookFriend> friendsList;
    /// <summary>
    /// True once the friend chain has nothing left to load, either because there are no friends or
    /// because LoadNextSid reached the last id. GetServeridList does nothing while it is set, and
    /// only a friend-list response containing entries clears it.
    /// </summary>
    private bool allMark;
    /// <summary>
    /// Failed loads in the current friend chain, counted by MayRetryLoad.
    /// </summary>
    private int loadRetries;
    /// <summary>
    /// Server ids found in the serverid table, in the same order as the friends still left in
    /// GameFriendsList.
    /// </summary>
    private List<string> sidList = new List<string>();
    private List<string> allInvitablefriendsList = new List<string>();
    private bool creatingRoom;
    public int HowManyFriendsIinvite = -1;

    /// <summary>
    /// Set after an invitable-friends response arrives without error; SendMessageClassical sends
    /// nothing until it is set.
    /// </summary>
    public bool MarkInvitable;
    /// <summary>
    /// Set once GetApprequestsCallBack has rebuilt the request list, both counts and the sender
    /// lists.
    /// </summary>
    public bool MarkGetApprequest;
    public bool InstalledFacebook;
    /// <summary>
    /// Distinct senders of invite messages, with their names in SendToWhoName at the same index;
    /// SendThanksMessage sends to these ids.
    /// </summary>
    public List<string> SendtoWhoId = new List<string>();//记录对应id列表
    public List<string> SendToWhoName = new List<string>();
    public bool markGameFriendMList;
    /// <summary>
    /// Set when the friend display data is final: no friends, no server ids found, all winnings
    /// loaded, or a chain ended by MayRetryLoad.
    /// </summary>
    public bool MarkLoadNextTotalWinning = false;
    public int InviteMeNumeber = 0;
    public int IInviteAndTheyComenumber = 0;
    /// <summary>
    /// Raw Facebook friend entries; LoadNextSid removes those with no serverid record so each index
    /// matches sidList.
    /// </summary>
    public List<GameFriends> GameFriendsList = new List<GameFriends>();
    public List<string> GameFriendsIdList = new List<string>();
    /// <summary>
    /// Display records built by LoadNext and later given totals by LoadNextTotalWinning.
    /// </summary>
    public List<FriendMessage> GameFriendMList = new List<FriendMessage>();
    public List<string> GameFriends = new List<string>();
    public List<FacebookFriendMsg> FacebookFriendMsgList = new List<FacebookFriendMsg>();

    public List<FacebookFriend2> InvitableFriends = new List<FacebookFriend2>();
    public List<FriendMessage> InvitableFriendsMessage = new List<FriendMessage>();
    public List<string> Requestedfriends;

    public List<RequestTo> RequestTo = new List<RequestTo>();

    void Awake()
    {
        // Both lists are recreated on every Awake, dropping any earlier contents. When the SDK is
        // already initialised, only app activation and the installed check run, and InitCallback's
        // first-run analytics are skipped.
        GameFriends = new List<string>();
        Requestedfriends = new List<string>();
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
            Instance = this;
        }
        else
        {
            FB.ActivateApp();
            InstalledFacebook = NotificationPushHelper.Instance.PackageInstalled("com.facebook.katana");
        }
    }

    /// <summary>
    /// Runs after FB.Init. The play_others preference is set to 1 before the check, so the check
    /// for the listed package ids and its analytics event run once per install unless preferences
    /// are cleared. Exactly one of the two events fires, whichever way the check goes.
    /// </summary>
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            InstalledFacebook = NotificationPushHelper.Instance.PackageInstalled("com.facebook.katana");

            if (PlayerPrefs.GetInt("play_others", 0) == 0)
            {
                PlayerPrefs.SetInt("play_others", 1);
                if (NotificationPushHelper.Instance.PackageInstalled("com.miniclip.eightballpool") ||
                    NotificationPushHelper.Instance.PackageInstalled("com.xs.pooltd") ||
                    NotificationPushHelper.Instance.PackageInstalled("com.pocketplay.pool") ||
                    NotificationPushHelper.Instance.PackageInstalled("com.uken.pool") ||
                    NotificationPushHelper.Instance.PackageInstalled("sports8.ball.pool.billiards.free"))
                {
                    FacebookHandler.Instance.AlikeLog("play_others");
                    AnalyticsManager.Instance.CustomEvent("number", "play_others", "all");
                }
                else
                {
                    AnalyticsManager.Instance.CustomEvent("number", "not_play_others", "all");
                }
            }
        }
        else
        {
            LogHelper.Instance.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Freezes game time (timeScale 0) while the SDK overlay hides the game, and restores normal
    /// speed when the game is shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Looks up productID in the cash-shop config and logs only the first match. It sends a
    /// Facebook purchase event with the configured price, analytics events for the player's level
    /// and total games, and one more event per active event state. For a level 12 player with 30
    /// games the labels are level12 and game30. An unknown product or an uninitialised SDK logs
    /// nothing.
    /// </summary>
    public void Log(string productID)
    {
        if (FB.IsInitialized)
        {
            for (int i = 0, count = JsonManager.Instance.cashShopConfigure.Count; i < count; i++)
            {
                if (JsonManager.Instance.cashShopConfigure[i].ProductID.Equals(productID))
                {
                    FB.LogAppEvent(
                        "MyPurchase",
                        JsonManager.Instance.cashShopConfigure[i].Price,
                        null);

                    AnalyticsManager.Instance.CustomEvent("purchase", "level" + PlayerDataManager.Instance.currRoledata.userbase.Level.ToString(), "all");
                    AnalyticsManager.Instance.CustomEvent("purchase", "game" + PlayerDataManager.Instance.currRoledata.playerContestAssets.TotalGames.ToString(), "all");

                    // Each state is tested on its own, so a purchase made while several states are
                    // active logs one event for each of them.
                    if (Eventmanager.Instance.OnState(EventState.ANGLE_SLOP))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "ANGLE_SLOP", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.ENTER_SECONDGAME))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "ENTER_SECONDGAME", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.FINISH_GAME))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "FINISH_GAME", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.FIRST_IN))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "FIRST_IN", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.FROM_FACEBOOK))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "FROM_FACEBOOK", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.FROM_GUEST))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "FROM_GUEST", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.LOSE_FIRST))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "LOSE_FIRST", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.PLAY_ADS))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "PLAY_ADS", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.PRESS_BOTTOM))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "PRESS_BOTTOM", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.PRESS_TOP))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "PRESS_TOP", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.REWARD_FROMSIGNIN))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "REWARD_FROMSIGNIN", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.SHOTBUTTON))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "SHOTBUTTON", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.WIN_FIRST))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "WIN_FIRST", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.JUSTWIN))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "JUSTWIN", "all");
                    }
                    if (Eventmanager.Instance.OnState(EventState.JUSTLOSE))
                    {
                        AnalyticsManager.Instance.CustomEvent("purchase", "JUSTLOSE", "all");
                    }
                    // Stops at the first matching ProductID, so duplicate config entries are
                    // logged once.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Logs a custom Facebook app event with an optional value; does nothing before the SDK is
    /// initialised.
    /// </summary>
    public void AlikeLog(string type, float number = 0.0f)
    {
        if (FB.IsInitialized)
            FB.LogAppEvent(
                type, number, null);


    }

    /// <summary>
    /// Requests profile, email and friend read permissions. On success the caller's callback runs
    /// first, then acToken is stored and the app requests and friend list are fetched. When the
    /// user is not logged in afterwards, only a log line is written and the callback never runs.
    /// </summary>
    public void Login(Callback<AccessToken> func)
    {
        List<string> perms;
        perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, result =>
        {
            if (FB.IsLoggedIn)
            {
                AccessToken token = Facebook.Unity.AccessToken.CurrentAccessToken;
                func(token);
                acToken = token.TokenString;
                this.GetApprequest();
                this.GetGameFriendList();
            }
            else
            {
                LogHelper.Instance.Log("User cancelled login");
            }
        });
    }

    /// <summary>
    /// Sends two independent Graph requests; their callbacks can complete in either order, and each
    /// saves only its own field.
    /// </summary>
    public void GetProfile()
    {
        FB.API("/me?fields=first_name", HttpMethod.GET, GetNickNameCallBack);
        FB.API("/me/picture?redirect=false&type=large", HttpMethod.GET, ProfilePhotoCallback);
    }

    /// <summary>
    /// Stores the first name locally, updates the top-left UI if it is open, and saves the name to
    /// the server with an empty icon URL argument; the photo callback does the reverse.
    /// </summary>
    private void GetNickNameCallBack(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            PlayerDataManager.Instance.currRoledata.userbase.NickName = result.ResultDictionary["first_name"].ToString();
            if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
            {
                (UIManager.Instance.GetUI("MainLeftTopUI") as MainLeftTopUI).nickName.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;
            }
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.SavePlayerNickName(PlayerDataManager.Instance.currRoledata.userbase.NickName, string.Empty);
        }
    }

    /// <summary>
    /// With redirect=false the picture endpoint returns JSON whose data.url holds the image
    /// address. That URL is stored, the image is loaded into the top-left UI icon when that UI is
    /// open, and the URL is saved with an empty nickname argument.
    /// </summary>
    private void ProfilePhotoCallback(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            IDictionary data = result.ResultDictionary["data"] as IDictionary;
            PlayerDataManager.Instance.currRoledata.userbase.IconUrl = data["url"].ToString();
            PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl, (icon) =>
            {
                if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
                {
                    (UIManager.Instance.GetUI("MainLeftTopUI") as MainLeftTopUI).roleicon.mainTexture = icon;
                }
            });
            PlayerIODataBaseServerSessionManager.Instance.MyRoom.SavePlayerNickName(string.Empty, PlayerDataManager.Instance.currRoledata.userbase.IconUrl);
        }
    }

    public void LogOut()
    {
        FB.LogOut();
    }

    /// <summary>
    /// Runs on pause and on resume, but acts only on resume (pauseStatus false); it logs activation
    /// again, initialising the SDK first if needed.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }

    /// <summary>
    /// Accepts a TLS certificate only when the platform reported no SSL policy errors of any kind.
    /// </summary>
    public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Only the first page of up to 50 entries is requested; later pages are not fetched.
    /// </summary>
    public void GetInvitableFriends()
    {
        // The fields parameter is a separate query parameter alongside the limit.
        FB.API("/me/invitable_friends?limit=50&fields=id,name,picture", HttpMethod.GET, InvitableFriendsCallBack);
    }

    /// <summary>
    /// Clears all three invitable lists, then parses the text from the last '[' to the last ']' of
    /// the raw response as the friend array. This yields the friend array only when no other
    /// brackets follow it in the response. An empty result (no brackets, or an array with no '{')
    /// still sets MarkInvitable, with an empty list.
    /// </summary>
    private void InvitableFriendsCallBack(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            InvitableFriends.Clear();
            InvitableFriendsMessage.Clear();
            allInvitablefriendsList.Clear();

            int start = result.RawResult.ToString().LastIndexOf("[");

            int end = result.RawResult.ToString().LastIndexOf("]");

            if (start > 0 && end > 0 && end > start) ;
            else
            {
                MarkInvitable = true;
                InvitableFriends = new List<FacebookFriend2>();
                return;
            }
            Debug.Log(result.RawResult.ToString());
            string json = result.RawResult.ToString().Substring(start, end - start + 1);
            if (!json.Contains("{"))
            {
                InvitableFriends = new List<FacebookFriend2>();
                MarkInvitable = true;
                return;
            }
            InvitableFriends = JsonManager.Instance.getJsonArray<FacebookFriend2>(json);
            // Entries missing an id, picture URL or name still produce a FriendMessage with those
            // fields at their defaults, and the id list receives the id even when it is null.
            if (InvitableFriends.Count > 0)
            {
                for (int i = 0; i < InvitableFriends.Count; i++)
                {
                    FriendMessage tempFriendMessage = new FriendMessage();
                    if (InvitableFriends[i].id != null)
                    {
                        tempFriendMessage.FBid = InvitableFriends[i].id;
                    }
                    if (InvitableFriends[i].picture != null && InvitableFriends[i].picture.data != null && InvitableFriends[i].picture.data.url != null)
                    {
                        tempFriendMessage.iconUrl = InvitableFriends[i].picture.data.url;
                    }
                    if (InvitableFriends[i].name != null)
                    {
                        tempFriendMessage.nickName = InvitableFriends[i].name;
                    }
                    InvitableFriendsMessage.Add(tempFriendMessage);
                    allInvitablefriendsList.Add(InvitableFriends[i].id);

                }
            }
            MarkInvitable = true;
        }
    }

    /// <summary>
    /// Public entry point for invites; the message text is languageConfigure entry 796, and the
    /// data field carries the invite tag.
    /// </summary>
    public void SendInviteMessage(List<string> id)
    {
        SendMessageClassical(id);
    }

    /// <summary>
    /// Sends nothing for a null or empty id list, or before invitable friends have loaded. Each
    /// outcome is counted as a cancel, error or success event.
    /// </summary>
    private void SendMessageClassical(List<string> id)
    {
        if (id != null && id.Count > 0 && MarkInvitable)
        {

            FB.AppRequest(
                          message: JsonManager.Instance.languageConfigure[796],
                          to: id,
                          filters: null,
                          excludeIds: null,
                          maxRecipients: null,
                          data: ReqInvite + "&",
                          title: null,
                          callback: delegate (IAppRequestResult result)
                          {
                              if (result.Cancelled)
                              {
                                  AnalyticsManager.Instance.CustomEvent("number", "Cancel_Invite", "all");
                              }
                              else if (!string.IsNullOrEmpty(result.Error))
                              {
                                  AnalyticsManager.Instance.CustomEvent("number", "Error_Invite", "all");
                              }
                              else
                              {
                                  AnalyticsManager.Instance.CustomEvent("number", "Success_Invite", "all");
                                  FacebookHandler.Instance.AlikeLog("Invite");
                                  // The raw result is wrapped in brackets so the array parser can
                                  // read a single object, whose to field lists recipients
                                  // separated by commas. Ten ids give nine commas and split into
                                  // 10 parts, which calls ClaimFreeCue. A single recipient has no
                                  // comma and never reaches the count check.
                                  List<RequestTo> tempSerList = JsonManager.Instance.getJsonArray<RequestTo>("[" + result.RawResult.ToString() + "]");
                                  if (tempSerList[0].to.Contains(","))
                                  {
                                      string[] arr = Regex.Split(tempSerList[0].to, ",", RegexOptions.IgnoreCase);

                                      if (arr.Length >= 10)
                                      {
                                          PopupFriendUI.ClaimFreeCue();
                                      }
                                  }

                              }
                          }
                      );
        }
    }

    /// <summary>
    /// Fetches the player's incoming app requests; the callback derives the invite and thank-you
    /// counts from them.
    /// </summary>
    public void GetApprequest()
    {
        FB.API("/me/apprequests", HttpMethod.GET, GetApprequestsCallBack);
    }

    /// <summary>
    /// Replaces FacebookFriendMsgList with the array parsed by the same last-bracket extraction
    /// used elsewhere, then derives both counts. MarkGetApprequest is set last, after the counts
    /// and sender lists are in place; an error or cancel leaves everything unchanged.
    /// </summary>
    private void GetApprequestsCallBack(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            if (FacebookFriendMsgList == null)
                FacebookFriendMsgList = new List<FacebookFriendMsg>();

            FacebookFriendMsgList.Clear();

            int start = result.RawResult.ToString().LastIndexOf("[");

            int end = result.RawResult.ToString().LastIndexOf("]");

            string json = result.RawResult.ToString().Substring(start, end - start + 1);

            FacebookFriendMsgList = JsonManager.Instance.getJsonArray<FacebookFriendMsg>(json);

            // Counts every thank-you message rather than distinct senders, so two thanks from one
            // friend count as 2.
            IInviteAndTheyComenumber = IInviteAndTheyCome();
            InviteMeNumeber = InviteMe();

            if (InviteMeNumeber != 0)
            {
                // DealTheInviteMessageFromOthers adds each distinct invite sender once and rebuilds
                // SendToWhoName. InviteMeNumeber is then replaced with that list's count.
                SendtoWhoId = DealTheInviteMessageFromOthers();
                InviteMeNumeber = SendtoWhoId.Count;
            }
            else
            {
                // With no invites, both sender lists are replaced by empty ones, so
                // SendThanksMessage has no one to send to.
                SendtoWhoId = new List<string>();
                SendToWhoName = new List<string>();
            }

            MarkGetApprequest = true;
        }
    }

    /// <summary>
    /// Collects the sender id of every message matching an invite text, skipping messages without a
    /// sender, and returns the number of distinct ids via delectSameObject.
    /// </summary>
    private int InviteMe()
    {
        if (FacebookFriendMsgList == null || FacebookFriendMsgList.Count == 0)
        {
            return 0;
        }
        List<string> tempS = new List<string>();
        int count = 0;
        for (int i = 0; i < FacebookFriendMsgList.Count; i++)
        {
            if (CheckOldMessage(796, FacebookFriendMsgList[i].message))
            {
                if (FacebookFriendMsgList[i].from != null && FacebookFriendMsgList[i].from.id != null)
                {
                    tempS.Add(FacebookFriendMsgList[i].from.id);
                }
            }
        }
        return delectSameObject(tempS);
    }

    /// <summary>
    /// Issues three Graph requests for each stored request id: a DELETE on the bare id, a DELETE on
    /// the id with a leading slash, and a GET with method=delete. FacebookFriendMsgList itself is
    /// left unchanged.
    /// </summary>
    public void DelectAllrequests()
    {
        if (FacebookFriendMsgList == null || FacebookFriendMsgList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < FacebookFriendMsgList.Count; i++)
        {
            FB.API(FacebookFriendMsgList[i].id, HttpMethod.DELETE, delectCallBack);
            FB.API("/" + (FacebookFriendMsgList[i].id) + "", HttpMethod.DELETE, delectCallBack);
            FB.API("/" + (FacebookFriendMsgList[i].id) + "?method=delete", HttpMethod.GET, delectCallBack);
        }

    }

    /// <summary>
    /// Both the cancelled and the error branch are empty, so the outcome of a delete request is not
    /// acted on.
    /// </summary>
    private void delectCallBack(IGraphResult result)
    {
        if (result.Cancelled)
        {

        }
        else if (!string.IsNullOrEmpty(result.Error))
        {

        }
    }

    /// <summary>
    /// Returns how many distinct strings the list holds by subtracting once for each element that
    /// has an equal element later in the list. For [a, b, a, a] the count starts at 4. Index 0
    /// finds a later a (3), index 1 finds nothing, and index 2 finds the a at index 3 (2), so the
    /// result is 2.
    /// </summary>
    private int delectSameObject(List<string> a)  //返回值是真实get到的数值
    {
        if (a == null || a.Count == 0)
        {
            return 0;
        }
        else if (a.Count == 1)
        {
            return 1;
        }
        int count = a.Count;
        for (int i = 0; i < a.Count - 1; i++)
        {
            for (int j = i + 1; j < a.Count; j++)
            {
                if (a[i] == a[j])
                {
                    count--;
                    break;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Counts messages whose text exactly matches one of the thank-you texts that Check797 lists.
    /// </summary>
    private int IInviteAndTheyCome()
    {
        if (FacebookFriendMsgList == null || FacebookFriendMsgList.Count == 0)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < FacebookFriendMsgList.Count; i++)
        {
            if (CheckOldMessage(797, FacebookFriendMsgList[i].message))
            {

                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Clears and refills SendToWhoName alongside the returned ids, so the two lists stay paired by
    /// index. A null or empty message list returns an empty id list without clearing SendToWhoName.
    /// </summary>
    private List<string> DealTheInviteMessageFromOthers()
    {
        if (FacebookFriendMsgList == null || FacebookFriendMsgList.Count == 0)
        {
            return new List<string>();
        }
        List<string> tempS = new List<string>();
        SendToWhoName.Clear();

        for (int i = 0; i < FacebookFriendMsgList.Count; i++)
        {
            // Only invites are taken, with each sender once, matching the count from InviteMe.
            if (CheckOldMessage(796, FacebookFriendMsgList[i].message) && FacebookFriendMsgList[i].from != null && FacebookFriendMsgList[i].from.id != null && !tempS.Contains(FacebookFriendMsgList[i].from.id))
            {
                SendToWhoName.Add(FacebookFriendMsgList[i].from.name);
                tempS.Add(FacebookFriendMsgList[i].from.id);
            }
        }

        return tempS;
    }

    /// <summary>
    /// Sends to whoever GetApprequestsCallBack last stored in SendtoWhoId, so nothing is sent until
    /// app requests have been fetched and contain invites.
    /// </summary>
    public void SendThanksMessage()
    {
        SendMessageForThanksInvite(SendtoWhoId);
    }

    /// <summary>
    /// Sends the languageConfigure entry 797 text with the thanks tag; the outcome of the request
    /// is not acted on.
    /// </summary>
    private void SendMessageForThanksInvite(List<string> id)
    {
        if (id != null && id.Count > 0)
        {

            FB.AppRequest(

                            JsonManager.Instance.languageConfigure[797],
                            id, null, null, null, ReqThanks + "&", null,
                            delegate (IAppRequestResult result)
                            {
                                if (result.Cancelled)
                                {

                                }
                                else if (!string.IsNullOrEmpty(result.Error))
                                {

                                }
                            }
                    );
        }
    }

    /// <summary>
    /// Fetches the first page of up to 50 friends who also use the app; the callback resets the
    /// friend-chain state.
    /// </summary>
    public void GetGameFriendList()
    {
        FB.API("/me/friends?limit=50", HttpMethod.GET, GetGameFriendListCallBack);
    }

    /// <summary>
    /// With no friend objects in the extracted array, every flag reports loading as finished and
    /// the lists are emptied. Otherwise the ids are rebuilt, allMark and MarkLoadNextTotalWinning
    /// are cleared and GameFriendMList is emptied, ready for GetServeridList. An error or cancel
    /// leaves the state as it was.
    /// </summary>
    private void GetGameFriendListCallBack(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            GameFriendsList.Clear();

            int start = result.RawResult.ToString().LastIndexOf("[");

            int end = result.RawResult.ToString().LastIndexOf("]");

            string json = result.RawResult.ToString().Substring(start, end - start + 1);

            if (!json.Contains("{"))
            {
                GameFriendsList = new List<GameFriends>();
                GameFriendsIdList = new List<string>();
                allMark = true;
                MarkLoadNextTotalWinning = true;
                GameFriendMList = new List<FriendMessage>();
            }
            else
            {
                GameFriendsList = JsonManager.Instance.getJsonArray<GameFriends>(json);

                GameFriendsIdList = GamefriendsId();
                allMark = false;
                MarkLoadNextTotalWinning = false;
                GameFriendMList = new List<FriendMessage>();

            }

        }



    }

    /// <summary>
    /// Builds the BigDB key for each friend by prefixing simplef to the Facebook id, so id 123
    /// becomes simplef123; the order matches GameFriendsList.
    /// </summary>
    private List<string> GamefriendsId()
    {
        if (GameFriendsList == null || GameFriendsList.Count == 0)
        {
            return new List<string>();
        }
        List<string> tempS = new List<string>();
        for (int i = 0; i < GameFriendsList.Count; i++)
        {
            tempS.Add("simplef" + GameFriendsList[i].id);
        }
        return tempS;
    }

    /// <summary>
    /// Starts the three-stage friend chain, returning at once while allMark is set, so repeated
    /// calls do nothing until a new friend-list response arrives. The retry counter is reset only
    /// here, so the three retries are shared by all three stages of one chain.
    /// </summary>
    public void GetServeridList()
    {
        if (allMark)
        {
            return;
        }

        sidList.Clear();
        sidList = new List<string>();
        loadRetries = 0;
        if (GameFriendsIdList != null && GameFriendsIdList.Count >= 1)
        {

            LoadNextSid(GameFriendsIdList, 0);

        }
        else
        {
            // With no friend ids, the lists are emptied and loading is marked finished without
            // touching BigDB.
            GameFriendsList = new List<GameFriends>();
            GameFriendsIdList = new List<string>();
            MarkLoadNextTotalWinning = true;
            GameFriendMList = new List<FriendMessage>();
        }

    }

    private void LoadNextSid(List<string> List1, int k)
    {
        // Walks the friend ids one at a time: each load starts the next only from its success
        // callback, so sidList keeps the same order as GameFriendsIdList. A null result skips that
        // friend and moves on, and a PlayerIOError retries the same index; the fourth error in a
        // chain ends it, and the friend screen shows what has loaded.
        DataManager.Instance.Client.BigDB.Load("serverid", List1[k], delegate (DatabaseObject result)
        {
            if (result != null)
            {
                // The record's id field is the server id, which later serves as the key into the
                // UserBase and PlayerContestAssets tables.
                sidList.Add(result.GetValue("id").ToString());
            }
            else if (GameFriendsList.Count > sidList.Count)
            {
                // A friend with no serverid record is dropped so GameFriendsList stays paired
                // with sidList by index.
                GameFriendsList.RemoveAt(sidList.Count);
            }

            // The chain advances whether or not a record was found. For friends A, B and C with no
            // record for B, sidList ends as [sA, sC] and GameFriendsList as [A, C].
            if (List1.Count != k + 1)
            {
                LoadNextSid(List1, k + 1);
            }
            else
            {
                // allMark is set before WaitforData starts, so the coroutine's wait loop ends on
                // its first check and the UserBase stage begins at once.
                allMark = true;//这里是最后一条执行
                if (sidList.Count > 0)
                {
                    StartCoroutine(WaitforData());
                }
                else
                {
                    // No friend had a server id, so the later stages have nothing to load.
                    MarkLoadNextTotalWinning = true;
                }
            }
        }, delegate (PlayerIOError value)
        {
            // Once MayRetryLoad refuses, no further load runs and allMark stays false, so
            // GetServeridList can start a fresh chain.
            if (MayRetryLoad())
            {
                LoadNextSid(List1, k);
            }
        });
    }

    /// <summary>
    /// Counts a failed load of the friend chain. Past three in one chain it ends the chain, and
    /// the friend screen shows what has loaded.
    /// </summary>
    private bool MayRetryLoad()
    {
        if (++loadRetries <= 3)
        {
            return true;
        }
        MarkLoadNextTotalWinning = true;
        return false;
    }

    /// <summary>
    /// Waits frame by frame until allMark is set, then starts the UserBase stage at index 0 of
    /// sidList.
    /// </summary>
    private IEnumerator WaitforData()
    {
        while (!allMark)
        {
            yield return null;
        }
        LoadNext(sidList, 0);
        yield return null;
    }

    private void LoadNext(List<string> List1, int k)
    {
        // Index k is shared between sidList and GameFriendsList; LoadNextSid drops the
        // GameFriendsList entry of a friend with no serverid record, so the FBid lookup pairs
        // correctly. A null UserBase record is skipped, so GameFriendMList can end up shorter
        // than List1.
        DataManager.Instance.Client.BigDB.Load("UserBase", List1[k], delegate (DatabaseObject result)
        {
            if (result != null)
            {
                FriendMessage tempFriendMessage = new FriendMessage();

                // The bounds check leaves FBid at its default whenever GameFriendsList is shorter
                // than sidList.
                if (GameFriendsList.Count > k)
                {
                    if (GameFriendsList[k].id != null)
                    {
                        tempFriendMessage.FBid = GameFriendsList[k].id;
                    }
                }

                tempFriendMessage.sid = List1[k];
                tempFriendMessage.iconUrl = result.GetValue("IconUrl").ToString();
                // Level is read through ToString and parsed, so the stored value must print as a
                // whole number; IconUrl and NickName are taken as strings.
                tempFriendMessage.level = int.Parse(result.GetValue("Level").ToString());
                tempFriendMessage.nickName = result.GetValue("NickName").ToString();

                GameFriendMList.Add(tempFriendMessage);
            }

            // The chain moves on even when result is null, like LoadNextSid and
            // LoadNextTotalWinning, so one missing UserBase record does not stall it.
            if (List1.Count != k + 1)
            {
                LoadNext(List1, k + 1);
            }
            else
            {
                // markGameFriendMList is set before GetTotalWinning starts, so that coroutine does
                // not wait.
                markGameFriendMList = true;
                StartCoroutine(GetTotalWinning());
            }

        }, delegate (PlayerIOError value)
        {
            // A PlayerIOError retries the same index, as in LoadNextSid.
            if (MayRetryLoad())
            {
                LoadNext(List1, k);
            }
        });
    }

    /// <summary>
    /// Waits until markGameFriendMList is set, then walks GameFriendMList rather than sidList, so
    /// friends skipped by LoadNext are not queried again.
    /// </summary>
    private IEnumerator GetTotalWinning()
    {
        while (!markGameFriendMList)
        {
            yield return null;
        }
        LoadNextTotalWinning(GameFriendMList, 0);
        yield return null;
    }

    /// <summary>
    /// Loads each friend's contest assets by server id and writes TotalWinnings into the same
    /// entry; List1 and GameFriendMList are the same list here, so k indexes both. A null record
    /// leaves that entry's total at its default. Setting MarkLoadNextTotalWinning after the last
    /// entry is the normal end of the whole chain.
    /// </summary>
    private void LoadNextTotalWinning(List<FriendMessage> List1, int k)
    {
        DataManager.Instance.Client.BigDB.Load("PlayerContestAssets", List1[k].sid, delegate (DatabaseObject result)
        {
            if (result != null)
            {
                // TotalWinnings is read through ToString and parsed as a long.
                GameFriendMList[k].Totalwinnings = long.Parse(result.GetValue("TotalWinnings").ToString());
            }

            if (List1.Count != k + 1)
            {
                LoadNextTotalWinning(List1, k + 1);
            }
            else
            {
                MarkLoadNextTotalWinning = true;
            }
        }, delegate (PlayerIOError value)
        {
            if (MayRetryLoad())
            {
                LoadNextTotalWinning(List1, k);
            }
        });
    }

    public void RequestChallengeWithFriends(string friendID, string roomType, Action success = null, Action error = null)
    {
    }

    public void CancelCurrentChallengeRequest()
    {
    }

    /// <summary>
    /// Fetches the app requests again, this time only to find challenge requests.
    /// </summary>
    public void GetApprequestChallenge()
    {
        FB.API("/me/apprequests", HttpMethod.GET, GetApprequestsCallBackChallenge);
    }

    /// <summary>
    /// Replaces FacebookFriendMsgList, the same list GetApprequestsCallBack fills, so
    /// DelectAllrequests afterwards works on this response. Each message whose data starts with the
    /// challenge tag and an '&amp;' is passed on with the rest of its data.
    /// </summary>
    private void GetApprequestsCallBackChallenge(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            int start = result.RawResult.ToString().LastIndexOf("[");

            int end = result.RawResult.ToString().LastIndexOf("]");

            string json = result.RawResult.ToString().Substring(start, end - start + 1);

            FacebookFriendMsgList = JsonManager.Instance.getJsonArray<FacebookFriendMsg>(json);



            for (int i = 0; i < FacebookFriendMsgList.Count; i++)
            {
                if (!string.IsNullOrEmpty(FacebookFriendMsgList[i].data))
                {
                    // The text before the first '&' is the request-type tag. Data 2&mode1&room9
                    // has tag 2 and passes mode1&room9 on.
                    start = FacebookFriendMsgList[i].data.IndexOf('&');
                    if (start != -1)
                    {
                        if (int.Parse(FacebookFriendMsgList[i].data.Substring(0, start)) == ReqChallenge)
                        {
                            DealChallengeMessage(FacebookFriendMsgList[i].data.Substring(start + 1), FacebookFriendMsgList[i]);
                        }
                    }
                }



            }

        }
    }

    /// <summary>
    /// Splits the remaining data at its first '&amp;' into the room mode and the rest, which goes
    /// to JoinRoom as its second argument; data without an '&amp;' does nothing. mode1&amp;room9
    /// joins with mode1 and room9. Every matching request in a response triggers its own JoinRoom
    /// call.
    /// </summary>
    private void DealChallengeMessage(string data, FacebookFriendMsg msg)
    {
        int start = data.IndexOf('&');
        if (start == -1)
        {
            return;
        }
        string roomMode = data.Substring(0, start);
        PlayerIORoomSessionManager.Instance.JoinRoom(roomMode, data.Substring(start + 1));

    }

    /// <summary>
    /// Routes 796 to the invite texts and 797 to the thank-you texts, the same language-table
    /// entries used when sending; any other number returns false.
    /// </summary>
    bool CheckOldMessage(int inWhere, string message)
    {
        if (inWhere == 796)
        {
            return Check796(message);
        }
        else if (inWhere == 797)
        {
            return Check797(message);
        }

        return false;
    }

    /// <summary>
    /// Returns true only for an exact, case-sensitive match with one of eleven fixed invite texts.
    /// A message that differs in any character, including punctuation, is not counted.
    /// </summary>
    bool Check796(string message)
    {
        string InviteMessageEnglish = "I'm having fun in Pool Town, let's play together!";
        if (InviteMessageEnglish == message)
        {
            return true;
        }

        string InviteMessageFrench = "Je me suis amusé dans Pool Town, jouons ensemble!";
        if (InviteMessageFrench == message)
        {
            return true;
        }

        string InviteMessageChinese = "我正在Pool Town中愉快地玩耍，一起来吧!";
        if (InviteMessageChinese == message)
        {
            return true;
        }

        string InviteMessageArabic = "أنا يلهون في Pool Town, دعونا نلعب معا!";
        if (InviteMessageArabic == message)
        {
            return true;
        }

        string InviteMessageItalian = "Sto divertendo in Pool Town, giochiamo insieme!";
        if (InviteMessageItalian == message)
        {
            return true;
        }

        string InviteMessageSpanish = "Me estoy divirtiendo en Pool Town, vamos a jugar juntos!";
        if (InviteMessageSpanish == message)
        {
            return true;
        }

        string InviteMessagePotuguese = "Estou me divertindo em Pool Town, vamos jogar juntos!";
        if (InviteMessagePotuguese == message)
        {
            return true;
        }

        string InviteMessageIndonesian = "Saya bersenang-senang di Pool Town, mari bermain bersama!";
        if (InviteMessageIndonesian == message)
        {
            return true;
        }

        string InviteMessageGerman = "Ich habe Spaß in Pool Town, lass uns zusammen spielen!";
        if (InviteMessageGerman == message)
        {
            return true;
        }

        string InviteMessageTurkish = "Pool Town'da eğleniyorum, birlikte oyalayalım!";
        if (InviteMessageTurkish == message)
        {
            return true;
        }

        string InviteMessageThai = "ฉันมีความสนุกสนานใน Pool Town ลองเล่นด้วยกัน!";
        if (InviteMessageThai == message)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same exact matching as Check796, against eleven fixed thank-you texts.
    /// </summary>
    bool Check797(string message)
    {
        string InviteMessageEnglish = "I'm in Pool Town now and here is a gift for you!";
        if (InviteMessageEnglish == message)
        {
            return true;
        }

        string InviteMessageFrench = "Je suis dans Pool Town maintenant et voici un cadeau pour vous!";
        if (InviteMessageFrench == message)
        {
            return true;
        }

        string InviteMessageChinese = "我也加入了Pool Town，快来领取我送给你的礼物吧!";
        if (InviteMessageChinese == message)
        {
            return true;
        }

        string InviteMessageArabic = "أنا في Pool Town الآن وهنا هو هدية بالنسبة لك!";
        if (InviteMessageArabic == message)
        {
            return true;
        }

        string InviteMessageItalian = "Ora sono in Pool Town e qui è un dono per te!";
        if (InviteMessageItalian == message)
        {
            return true;
        }

        string InviteMessageSpanish = "Estoy en Pool Town ahora y aquí es un regalo para ti!";
        if (InviteMessageSpanish == message)
        {
            return true;
        }

        string InviteMessagePotuguese = "Estou em Pool Town agora e aqui é um presente para você!";
        if (InviteMessagePotuguese == message)
        {
            return true;
        }

        string InviteMessageIndonesian = "Saya di Pool Town sekarang dan inilah hadiah untuk Anda!";
        if (InviteMessageIndonesian == message)
        {
            return true;
        }

        string InviteMessageGerman = "Ich bin jetzt in Pool Town und hier ist ein Geschenk für dich!";
        if (InviteMessageGerman == message)
        {
            return true;
        }

        string InviteMessageTurkish = "Şimdi Pool Town'dayım ve işte size bir hediye!";
        if (InviteMessageTurkish == message)
        {
            return true;
        }

        string InviteMessageThai = "ฉันอยู่ใน Pool Town ตอนนี้และนี่เป็นของขวัญสำหรับคุณ!";
        if (InviteMessageThai == message)
        {
            return true;
        }

        return false;
    }
}
