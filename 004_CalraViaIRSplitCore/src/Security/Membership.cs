/*
 * Keeps one process-wide current user in static state. It starts as an anonymous user and is
 * replaced by a successful Authenticate call or by the Force methods. Each user is built with a
 * single DatabasePolicy, and each Init call on it takes the combined database-type flags where
 * that permission applies. Anonymous can view InstallerPersonal and CalraViaPublic but edits only
 * InstallerPersonal. Power edits InstallerPersonal and CalraViaPersonal. Admin edits all three
 * types. Logins match the fixed names Admin and Power against passwords read from the application
 * settings.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Security.Principal;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Core.Security
{
	public static class Membership
	{
        private const string k_adminUserName = "Admin";
        private const string k_adminUserPwdKey = "adminUserPwd";
        private const string k_powerUserName = "Power";
        private const string k_powerUserPwdKey = "powerUserPwd";

        /// <summary>
        /// Shared by every caller in the process. It is set by the static constructor and
        /// afterwards only replaced with newly built users, so it is never null.
        /// </summary>
        private static User ms_currentUser;

        static Membership()
        {
            // The static constructor runs before any member of the class is first used, so
            // CurrentUser is anonymous until a login or a Force call.
            ms_currentUser = _CreateAnonymousUser();
        }

        private static User _CreateAnonymousUser()
        {
            DatabasePolicy dbPolicy = new DatabasePolicy();
            // Viewing covers the public database, but every change is limited to
            // InstallerPersonal. Unlike the other two roles, this policy never calls
            // InitCanAddMultiWaves.
            dbPolicy.InitCanViewDatabase(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic);
            dbPolicy.InitCanDeleteWaves(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanAddBrand(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanRemoveBrand(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanRenameBrand(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanAddModel(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanRemoveModel(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanRenameModel(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanModifyModeCaps(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanAddSingleWave(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanDeleteWaves(eDatabaseType.InstallerPersonal);
            dbPolicy.InitCanModifyWaveDescription(eDatabaseType.InstallerPersonal);

            return new User("Anonymous", new List<Policy> { dbPolicy });
        }

        private static User _CreateAdminUser()
        {
            DatabasePolicy dbPolicy = new DatabasePolicy();
            // Every permission, including adding several waves at once, is granted on all three
            // database types.
            dbPolicy.InitCanViewDatabase(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddBrand(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRemoveBrand(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRenameBrand(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddModel(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRemoveModel(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRenameModel(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanModifyModeCaps(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddSingleWave(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddMultiWaves(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanDeleteWaves(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanModifyWaveDescription(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);

            return new User("Admin", new List<Policy> { dbPolicy });
        }

        private static User _CreatePowerUser()
        {
            DatabasePolicy dbPolicy = new DatabasePolicy();
            // Power can view all three types, but every change omits CalraViaPublic. For example,
            // adding a brand is allowed on CalraViaPersonal but not on CalraViaPublic.
            dbPolicy.InitCanViewDatabase(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPublic | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddBrand(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRemoveBrand(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRenameBrand(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddModel(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRemoveModel(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanRenameModel(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanModifyModeCaps(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddSingleWave(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanAddMultiWaves(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanDeleteWaves(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);
            dbPolicy.InitCanModifyWaveDescription(eDatabaseType.InstallerPersonal | eDatabaseType.CalraViaPersonal);

            return new User("Power", new List<Policy> { dbPolicy });
        }

        /// <summary>
        /// No password is checked. The current user is replaced unconditionally, whoever was logged
        /// in before.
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
        /// Compares with ordinal, case-sensitive string equality against the passwords of the
        /// application configuration; a role whose password is empty there cannot log in. A failed
        /// attempt returns false and leaves the current user as it was, so an earlier login stays
        /// in effect.
        /// </summary>
        public static bool Authenticate(string userName, string password)
        {
            // The user name comparison is also ordinal and case-sensitive, so "admin" with the
            // right password returns false. Each success builds a brand-new User rather than
            // reusing the previous one.
            if (userName == k_adminUserName && _IsConfiguredPassword(k_adminUserPwdKey, password))
            {                
                ms_currentUser = _CreateAdminUser();
                return true;
            }
            if (userName == k_powerUserName && _IsConfiguredPassword(k_powerUserPwdKey, password))
            {
                ms_currentUser = _CreatePowerUser();
                return true;
            }

            return false;
        }

        private static bool _IsConfiguredPassword(string key, string password)
        {
            string configuredPassword = ConfigurationManager.AppSettings[key];
            // A key missing from the settings gives null, which is treated like an empty value and
            // rejects every password. A null password never equals a non-empty configured value.
            return !string.IsNullOrEmpty(configuredPassword) && password == configuredPassword;
        }

        public static User CurrentUser
        {
            // Returns the same instance until the next successful login or Force call replaces it.
            get { return ms_currentUser; }
        }
	}
}
