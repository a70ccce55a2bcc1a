// Stands in for the PlayerIO client/server: the seeded achievements and each user's progress on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PlayerIOClient
{
	internal class AchievementDef
	{
		public string Id, Title, Description;
		public int ProgressGoal;
	}

	public class Achievement
	{
		public string Id { get; private set; }
		public string Title { get; private set; }
		public string Description { get; private set; }
		public int Progress { get; private set; }
		public int ProgressGoal { get; private set; }
		public double ProgressRatio { get { return ProgressGoal > 0 ? (double)Progress / ProgressGoal : 0; } }
		public bool Completed { get { return Progress >= ProgressGoal; } }

		internal Achievement(AchievementDef def, int progress)
		{
			Id = def.Id;
			Title = def.Title;
			Description = def.Description;
			ProgressGoal = def.ProgressGoal;
			Progress = progress;
		}
	}

	public class Achievements
	{
		readonly string userId;

		internal Achievements(string userId) { this.userId = userId; }

		/// <summary>The list as of the last Refresh or progress change; null before the first Refresh.</summary>
		public Achievement[] MyAchievements { get; private set; }

		public Achievement Get(string id)
		{
			return MyAchievements == null ? null : MyAchievements.FirstOrDefault(a => a.Id == id);
		}

		/// <summary>
		/// In this stub the list is rebuilt and successCallback runs before Refresh returns, and
		/// errorCallback is never used; the PlayerIO client answers only after a server round trip.
		/// </summary>
		public void Refresh(Callback successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			Reload();
			successCallback();
		}

		public void ProgressAdd(string id, int delta, Callback<Achievement> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			Change(id, p => p + delta, successCallback, errorCallback);
		}

		public void ProgressMax(string id, int progress, Callback<Achievement> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			Change(id, p => Math.Max(p, progress), successCallback, errorCallback);
		}

		public void ProgressComplete(string id, Callback<Achievement> successCallback, Callback<PlayerIOError> errorCallback = null)
		{
			Change(id, p => int.MaxValue, successCallback, errorCallback);
		}

		/// <summary>
		/// Progress changes also complete synchronously here, while the PlayerIO client waits for
		/// the server's answer.
		/// </summary>
		void Change(string id, Func<int, int> change, Callback<Achievement> successCallback, Callback<PlayerIOError> errorCallback)
		{
			AchievementDef def = Server.AchievementDefs.FirstOrDefault(d => d.Id == id);
			if (def == null) { PlayerIOError.Report(errorCallback, ErrorCode.UnknownAchievement, "No achievement " + id); return; }
			Dictionary<string, int> mine = Mine();
			int old;
			mine.TryGetValue(id, out old);
			mine[id] = Math.Max(0, Math.Min(def.ProgressGoal, change(old)));
			Server.Write();
			Reload();
			successCallback(Get(id));
		}

		Dictionary<string, int> Mine()
		{
			Dictionary<string, int> mine;
			if (!Server.Progress.TryGetValue(userId, out mine)) Server.Progress[userId] = mine = new Dictionary<string, int>();
			return mine;
		}

		void Reload()
		{
			Dictionary<string, int> mine = Mine();
			MyAchievements = Server.AchievementDefs.Select(d => { int p; mine.TryGetValue(d.Id, out p); return new Achievement(d, p); }).ToArray();
		}
	}
}
