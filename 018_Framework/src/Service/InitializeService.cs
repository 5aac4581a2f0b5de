/*
 * Builds a UserInfo for a username by combining the display name and the function list fetched
 * from the membership service.
 */
using System;

namespace Framework.Service
{
    public class InitializeService : IInitializeService
    {
        private IMembershipService membershipService;

        public InitializeService(IMembershipService membershipService)
        {
            this.membershipService = membershipService;
        }

        public UserInfo GetUserInfo(string username)
        {
            String displayName = membershipService.GetUserDisplayName(username);
            String[] functions = membershipService.GetAllFunctionsFromUser(username);

            // Both lookups pass the same username to membershipService, so how an unknown user is
            // handled depends entirely on that service.
            UserInfo info = new UserInfo(username, displayName, functions);
            return info;
        }
    }
}
