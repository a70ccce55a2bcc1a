/*
 * Carries the rewards of a level-up and writes them into the static fields of PopUpLevelUpUI when
 * handled. The level replaces the stored value. Skill points, VIP points, coins and cash are added
 * to what is already there, so several level-ups handled before the popup reads them accumulate.
 */
using UnityEngine;

namespace Protocol
{
    public class RltLevelUp:RltProtocolBase
    {
        private int level;
        private int cash;
        private int skillPoint;
        private int vipPoint;
        private int coins;

        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                this.level = value;
            }
        }

        public int Cash
        {
            get
            {
                return this.cash;
            }
            set
            {
                this.cash = value;
            }
        }

        public int SkillPoint
        {
            get
            {
                return this.skillPoint;
            }
            set
            {
                this.skillPoint = value;
            }
        }

        public int VipPoint
        {
            get
            {
                return this.vipPoint;
            }
            set
            {
                this.vipPoint = value;
            }
        }

        public int Coins
        {
            get
            {
                return this.coins;
            }
            set
            {
                this.coins = value;
            }
        }

        public override void handler()
        {
            Debug.Log(level + "-----------------");
            // Level is assigned, not added: after level-ups to 5 and then 6 the popup holds 6. Two
            // skill-point rewards of 1 each, however, leave 2 unless something resets the field
            // between them.
            PopUpLevelUpUI.Level = this.level;
            PopUpLevelUpUI.SkillPoint += this.skillPoint;
            PopUpLevelUpUI.VipPoint += this.vipPoint;
            PopUpLevelUpUI.Coins += this.coins;
            PopUpLevelUpUI.Cash += this.cash;
        }
    }
}
