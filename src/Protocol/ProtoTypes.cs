/*
 * Message types the files name only through using aliases (GameSceneLuncher, GameScenesManager) and
 * the PushMessage namespace RltSingleGameResult imports; no message carries them.
 */
namespace Protocol
{
	public class ConfigureList
	{
		public static class Types
		{
			public class ProductConfigure { }
		}
	}

	public class AlterAngleCueInGame
	{
		public static class Types
		{
			public class EffectConf { }
			public class SkillAmount { }
		}
	}

	public class RltAlterAngleCueInGame
	{
		public static class Types
		{
			public class Effect { }
			public class SkillData { }
		}
	}
}

namespace Protocol.PushMessage
{
}
