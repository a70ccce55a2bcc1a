/*
 * Shows an achievement notice. It creates ReachedHintUI in the bottom-right anchor and initialises
 * it with the achievement id, which must be set through Id before handler runs.
 */
using UnityEngine;

namespace Protocol
{
    public class RltAchieveAchievements : RltProtocolBase
    {
        private string id;
        
        public RltAchieveAchievements()
        {
            
        }
        
        public string Id { get { return id; } set { id = value; } }
        
        public override void handler()
        {
            UIManager.Instance.CreateUI("ReachedHintUI",UIManager.Instance.RightBottom,true);
            (UIManager.Instance.GetUI("ReachedHintUI") as ReachedHintUI).initMessage(id);
        }
    }
}
