/*
 * Result of a single-room match search, for the open RoleMatchingUI. The screen takes the entry fee
 * (0 means the selected room's own fee). Rlt "Faild" means no player took the seat, so the match
 * goes on against a computer opponent drawn by AIDataHelper and the pot starts filling; otherwise
 * the opponent arrives by RltEnemyUserID, which starts the pot.
 */
namespace Protocol
{
	public class RltSingleRoomMatchResult : RltProtocolBase
	{
		public int EntryFee { get; set; }

		public string Rlt { get; set; }

		public override void handler()
		{
			RoleMatchingUI ui = UIManager.Instance.GetUI("RoleMatchingUI") as RoleMatchingUI;
			if (ui == null)
				return;
			bool failed = Rlt == "Faild";
			NewGameManager.Instance.PlayWithAI = failed;
			ui.SetEntryFee(EntryFee);
			if (!failed)
			{
				return;
			}
			// When no opponent record loads, the AI plays with the offline profile.
			if (DataManager.Instance.Client == null)
			{
				MeetAI(ui, null);
				return;
			}
			AIDataHelper.Instance.Init(delegate { MeetAI(ui, AIDataHelper.Instance); }, delegate { MeetAI(ui, null); });
		}

		static void MeetAI(RoleMatchingUI ui, AIDataHelper ai)
		{
			RoleData role = new RoleData();
			role.serverID = "ai";
			role.userbase.NickName = ai == null ? "AI" : ai.NickName;
			role.userbase.IconUrl = ai == null ? "X" : ai.IconUrl;
			role.userbase.Level = ai == null ? 1 : ai.Level;
			role.userbase.UsingCue = ai == null ? 400 : ai.UsingCue;
			if (ai != null)
			{
				role.playerTechAssets.Force = ai.Force;
				role.playerTechAssets.Aim = ai.Aim;
				role.playerTechAssets.Spin = ai.Spin;
				role.playerTechAssets.Trace = ai.Trace;
				role.playerTechAssets.Time = ai.Time;
				role.playerTechAssets.Exp = ai.Exp;
				role.playerTechAssets.Coins = ai.Coins;
				role.playerContestAssets.WinGames = ai.WinNumber;
				role.playerContestAssets.TotalGames = ai.TotalNumber;
				role.playerContestAssets.WinStreak = ai.StreakNumber;
				role.playerContestAssets.BallsPotted = ai.PottedBallNumber;
				role.playerContestAssets.TotalWinnings = ai.TotalWinnings;
			}
			PlayerDataManager.Instance.netWorkRoledata = role;
			ui.InitRole2Info(role.userbase.NickName, role.userbase.Level.ToString());
			ui.Timing();
		}
	}
}
