/*
 * Handles the server's reply to a profile-bind request. On success it marks the account as linked,
 * fetches the profile and refreshes the button; on failure it shows a warning.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class RltBindProfile : RltProtocolBase
    {
        private bool success;

        public bool Success
        {
            get
            {
                return success;
            }
            set
            {
                success = value;
            }
        }

        public override void handler()
        {
            if (success)
            {
                // The linked flag is set before the button refresh, so the button reads the new
                // state.
                PlayerDataManager.Instance.currRoledata.userbase.Fb = true;
                FacebookHandler.Instance.GetProfile();
                if (UIManager.Instance.ContainsUI("MainLeftTopUI"))
                {
                    (UIManager.Instance.GetUI("MainLeftTopUI") as MainLeftTopUI).RefreshFacebookBtn();
                }
            }
            else
            {
                // Title and body come from language entries 738 and 739. Both callbacks only hide
                // WarnningUI, so either button just closes it.
                WarnningStruct warnningStruct = new WarnningStruct(JsonManager.Instance.languageConfigure[738],
                                                                   JsonManager.Instance.languageConfigure[739],
                                                                   delegate
                    {
                        UIManager.Instance.Hide("WarnningUI");
                    },
                                                                   delegate
                    {
                        UIManager.Instance.Hide("WarnningUI");
                    }, 1, 0);
                WarnningUI.AddWarnning(warnningStruct);
            }
        }
    }
}
