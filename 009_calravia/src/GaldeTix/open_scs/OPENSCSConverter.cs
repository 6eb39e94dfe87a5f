/*
 * Holds composite-format templates for basic and multilevel-plant addresses in the OPEN and SCS
 * notations, plus a category enum; both conversion methods hand back the address string they
 * receive.
 */
using System;
using calravia.common.Exceptions;
using calravia.common.utils;

namespace calravia.GaldeTix.open_scs
{
    class OPENSCSConverter
    {

        #region CONSTANTS

        /// <summary>
        /// Placeholders {0}-{2} fill three star-prefixed fields closed by "##"; the multilevel form
        /// inserts two '#'-led fields {3} and {4} before the closing "##".
        /// </summary>
        private static string openTplBasic = "*{0}*{1}*{2}##";
        private static string openTplMultilevelPlant = "*{0}*{1}*{2}#{3}#{4}##";
        private static string scsTplBasic = "{0}{1}";
        private static string scsTplMultilevelPlant = "*{0}{1}#{2}#{3}";

        #endregion

        #region Enum

        public enum SCSCategory
        {
            Scenario = 0,
            Lights = 1,
            Automation = 2,
        }

        #endregion

        public static string ConvertSCSToOPEN(String address, SCSCategory category)
        {

            string ret = address;
            string[] splitArr = ret.Split(new char[] { '#' });
            int splitLen = splitArr.Length;

            return ret;
        }

        public static string ConvertOPENToSCS(String address)
        {
            string ret = address;
            return ret;
        }
    }
}
