/*
 * One place for the game's analytics: screens, design events (category, action, label, value),
 * purchases and resource flows. Every event goes to the analytics SDK (Answers) as a custom event,
 * tagged with the current room and login-kind dimension once they are set.
 */
using System.Collections.Generic;

public class AnalyticsManager
{
	static AnalyticsManager _instance;

	public static AnalyticsManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new AnalyticsManager();
			return _instance;
		}
	}

	string room;
	string dimension03;

	/// <summary>
	/// The room events are counted in; null when back in the menu.
	/// </summary>
	public void SetRoom(string room)
	{
		this.room = room;
	}

	/// <summary>
	/// The login kind (LoginFB, LoginGG, SignIn, LoginYK) for the events that follow.
	/// </summary>
	public void CustomDimension03(string value)
	{
		dimension03 = value;
	}

	public void LogScreen(string screen)
	{
		Send("screen", "name", screen);
	}

	public void CustomEvent(string category, string action, string label, long value = 1)
	{
		Send(category, "action", action, "label", label, "value", value);
	}

	public void BusinessEvent(string currency, int amount, string itemType, string itemId, string receipt, string signature)
	{
		Send("business", "currency", currency, "amount", amount, "itemType", itemType, "itemId", itemId);
	}

	public void ResourceGotEvent(int assetType, float amount, string channel, string itemId)
	{
		Send("resource_got", "assetType", assetType, "amount", amount, "channel", channel, "itemId", itemId);
	}

	public void ResourceConsumeEvent(int assetType, float amount, string channel, string itemId)
	{
		Send("resource_consume", "assetType", assetType, "amount", amount, "channel", channel, "itemId", itemId);
	}

	void Send(string name, params object[] keyValues)
	{
		Dictionary<string, object> attributes = new Dictionary<string, object>();
		for (int i = 0; i + 1 < keyValues.Length; i += 2)
			attributes[(string)keyValues[i]] = keyValues[i + 1];
		if (room != null)
			attributes["room"] = room;
		if (dimension03 != null)
			attributes["dimension03"] = dimension03;
		Fabric.Answers.Answers.LogCustom(name, attributes);
	}
}
