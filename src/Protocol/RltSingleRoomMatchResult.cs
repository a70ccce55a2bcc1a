/*
 * Result of a single-room match search, for the open RoleMatchingUI. The screen takes the entry fee
 * (0 means the selected room's own fee) and starts filling the pot. Rlt "Faild" means no player took
 * the seat, so the match goes on against a computer opponent drawn by AIDataHelper; otherwise the
 * opponent arrives by RltEnemyUserID.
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
				ui.Timing();
				return;
			}
			// Without a client, or when no opponent record loads, the AI plays with the offline profile.
			if (DataManager.Instance.Client == null)
			{
				MeetAI(ui, "AI", "X", 1, 400);
				return;
			}
			AIDataHelper ai = AIDataHelper.Instance;
			ai.Init(delegate { MeetAI(ui, ai.NickName, ai.IconUrl, ai.Level, ai.UsingCue); },
				delegate { MeetAI(ui, "AI", "X", 1, 400); });
		}

		static void MeetAI(RoleMatchingUI ui, string name, string icon, int level, int cue)
		{
			RoleData role = new RoleData();
			role.serverID = "ai";
			role.userbase.NickName = name;
			role.userbase.IconUrl = icon;
			role.userbase.Level = level;
			role.userbase.UsingCue = cue;
			PlayerDataManager.Instance.netWorkRoledata = role;
			ui.InitRole2Info(name, level.ToString());
			ui.Timing();
		}
	}
}
