/*
 * Shows a skill tip: the handler passes skillIndex, exposed as SkillType, to
 * PopUpSkillOnUI.AddPopUpSkillUI. The server ID is stored but not read by the handler, and the
 * parameterless constructor leaves both fields at their defaults for the properties to set.
 */
using UnityEngine;
namespace Protocol
{
    public class RltShowTeckSkillOnTips : RltProtocolBase
    {
        private string serverID;
        private int skillIndex;

        public RltShowTeckSkillOnTips()
        {
        }
        public RltShowTeckSkillOnTips(string serverID, int skillIndex)
        {
            this.serverID = serverID;
            this.skillIndex = skillIndex;
        }

        public string ServerID
        {
            get
            {
                return this.serverID;
            }

            set
            {
                this.serverID = value;
            }
        }

        public int SkillType
        {
            get
            {
                return this.skillIndex;
            }

            set
            {
                this.skillIndex = value;
            }
        }

        public override void handler()
        {
            PopUpSkillOnUI.AddPopUpSkillUI(skillIndex);
        }
    }
}
