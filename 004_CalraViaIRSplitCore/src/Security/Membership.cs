using System.Collections.Generic;
using System.Security.Principal;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Network.TransferProtocol;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Core.Security
{
	/// <summary>
	/// Holds the single process-wide current user; every caller of CurrentUser sees whichever role
	/// was set last, and nothing here ever resets it to anonymous.
	/// </summary>
	public static class Membership
	{
        private const string k_adminUserName = "Admin";
        private const string k_adminUserPwd = "Admin";
        private const string k_powerUserName = "Power";
        private const string k_powerUserPwd = "Power";

        private static User ms_currentUser;

        static Membership()
        {
            // Starts as the anonymous user, so CurrentUser is never null before any login.
            ms_currentUser = _CreateAnonymousUser();
        }

        /// <summary>
        /// Anonymous may view the user and standard databases but edit only the user database; it
        /// gets no right to add multiple waves and nothing at all on project databases.
        /// </summary>
        private static User _CreateAnonymousUser()
        {
            DatabasePolicy dbPolicy = new DatabasePolicy();
            dbPolicy.InitCanViewDatabase(eDatabaseType.eUser | eDatabaseType.eStandard);
            dbPolicy.InitCanDeleteWaves(eDatabaseType.eUser);
            dbPolicy.InitCanAddBrand(eDatabaseType.eUser);
            dbPolicy.InitCanRemoveBrand(eDatabaseType.eUser);
            dbPolicy.InitCanRenameBrand(eDatabaseType.eUser);
            dbPolicy.InitCanAddModel(eDatabaseType.eUser);
            dbPolicy.InitCanRemoveModel(eDatabaseType.eUser);
            dbPolicy.InitCanRenameModel(eDatabaseType.eUser);
            dbPolicy.InitCanModifyModeCaps(eDatabaseType.eUser);
            dbPolicy.InitCanAddSingleWave(eDatabaseType.eUser);
            // Repeats the grant made above for deleting waves on the user database.
            dbPolicy.InitCanDeleteWaves(eDatabaseType.eUser);
            dbPolicy.InitCanModifyWaveDescription(eDatabaseType.eUser);

            return new User("Anonymous", new List<Policy> { dbPolicy });
        }

        /// <summary>
        /// Admin gets every right on all three database types.
        /// </summary>
        private static User _CreateAdminUser()
        {
            DatabasePolicy dbPolicy = new DatabasePolicy();
            dbPolicy.InitCanViewDatabase(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanAddBrand(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanRemoveBrand(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanRenameBrand(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanAddModel(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanRemoveModel(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanRenameModel(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanModifyModeCaps(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanAddSingleWave(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanAddMultiWaves(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanDeleteWaves(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanModifyWaveDescription(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);

            return new User("Admin", new List<Policy> { dbPolicy });
        }

        /// <summary>
        /// Power can view standard databases but not change them; user and project databases are
        /// fully editable, including adding multiple waves.
        /// </summary>
        private static User _CreatePowerUser()
        {
            DatabasePolicy dbPolicy = new DatabasePolicy();
            dbPolicy.InitCanViewDatabase(eDatabaseType.eUser | eDatabaseType.eStandard | eDatabaseType.eProject);
            dbPolicy.InitCanAddBrand(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanRemoveBrand(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanRenameBrand(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanAddModel(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanRemoveModel(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanRenameModel(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanModifyModeCaps(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanAddSingleWave(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanAddMultiWaves(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanDeleteWaves(eDatabaseType.eUser | eDatabaseType.eProject);
            dbPolicy.InitCanModifyWaveDescription(eDatabaseType.eUser | eDatabaseType.eProject);

            return new User("Power", new List<Policy> { dbPolicy });
        }

        /// <summary>
        /// Switches role without checking a password, so callers decide when this may happen.
        /// </summary>
        public static void ForceAdminUser()
        {
            ms_currentUser = _CreateAdminUser();
        }

        public static void ForcePowerUser()
        {
            ms_currentUser = _CreatePowerUser();
        }

        /// <summary>
        /// Compares with ordinal, case-sensitive string equality. A failed attempt returns false
        /// and leaves the current user as it was, so an earlier login stays in effect.
        /// </summary>
        public static bool Authenticate(string userName, string password)
        {
            if (userName == k_adminUserName && password == k_adminUserPwd)
            {                
                // Each successful login builds a fresh policy object rather than sharing one
                // between users.
                ms_currentUser = _CreateAdminUser();
                return true;
            }
            if (userName == k_powerUserName && password == k_powerUserPwd)
            {
                ms_currentUser = _CreatePowerUser();
                return true;
            }

            return false;
        }

        public static User CurrentUser
        {
            get { return ms_currentUser; }
        }
	}
}
