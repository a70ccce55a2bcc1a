/*
 * Buys an item by id, deducting its cash price on the client before the request goes out.
 */
using UnityEngine;

namespace Protocol
{
    public class ReqBuy : ReqProtocolBase
    {
        int itemId;
        int Cash;
        
        public ReqBuy(int itemId,int cash)
        {
            this.itemId=itemId;
            this.Cash=cash;
        }
        
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            // Throttle example: with SyncTime 1 and a previous buy at 10.0, calls before 11.0
            // return without touching the balance.
            if (MsgType.lastTime[MsgType.ReqBuy] + DataManager.Instance.SyncTime > Time.time)
            {
                return;
            }
            
            // With no live connection, a warning dialog is queued instead. Both of its callbacks
            // only hide WarnningUI, and nothing is deducted or stamped.
            if (connection == null || !connection.Connected)
            {
                
                WarnningStruct item = new WarnningStruct(string.Empty,JsonManager.Instance.languageConfigure[756],
                    
                    () => 
                    {
                        
                        UIManager.Instance.Hide("WarnningUI");
                        
                    },
                    
                    () => 
                    {
                        
                        UIManager.Instance.Hide("WarnningUI");
                        
                    },1,0);
                
                WarnningUI.AddWarnning(item);
                
                return;
                
            }
            
            //前端预扣钻石
            PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Cash-=Cash;
            
            // The deduction above runs only after both checks pass. The server receives only
            // itemId, not the price.
            MsgType.lastTime[MsgType.ReqBuy] = Time.time;
            
            connection.Send(MsgType.ReqBuy.ToString(),itemId);
            
        }
        
    }
}
