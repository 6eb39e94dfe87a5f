/*
 * Lists application folder kinds as bit flags so that several can be combined in one value. A
 * separate plain enum lists folder lifetimes.
 */
using System;

namespace CalraVia.IRSplit.Common.IO
{
    [Flags]
    public enum eAppFolderType
    {
        /// <summary>
        /// Each value is a distinct power of two. For example, LogFolder | IniFolder equals 24, and
        /// HasFlag(LogFolder) still finds its part.
        /// </summary>
        TemporaryFolder        = 1,
        ServicePackFolder      = 2,
        SystemFolder           = 4,
        LogFolder              = 8,
        IniFolder              = 16,
        ScenarioEditor         = 32,
        ExtraTmpFolder         = 64,
        SkinSourceFolder       = 128,
        CfgRestore             = 256,
        EmailNotificationFolder = 512, 
        BabelFishFolder        = 1024,
        GuiTemplateWorkingFolder = 2048,
        GuiTemplateWorkingFolderLocalizer  = 4096,
        Localizer               = 16384,
        FileVault       = 32768,
        MessagesFolder = 65536,
        UserSettings = 131072,
        ApplicationData = 262144,
    }

    /// <summary>
    /// These values are sequential, not powers of two, so a value holds one lifetime and is not a
    /// combination.
    /// </summary>
    public enum eAppFolderAttribute
    {
        Temporary = 0,
        Permanent = 1,
        Session = 2
    }
}
