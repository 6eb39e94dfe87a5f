/*
 * Keeps process-wide launcher state in static members: a console tracer, an optional file logger,
 * parsed XML for the launcher config and for error messages, and the resolved launcher and updater
 * paths. CreateInstance must run first, because only its private constructor creates consoleTrace,
 * which several methods call. setClientLauncherConfig then loads the launcher XML and checks the
 * updater directory and executable. getCfgKey reads keys from that XML, so the log, console-level
 * and resource-path helpers depend on it having run. Failures leave as BTException carrying a code
 * from ErrorCodes or ArgumentErrorCodes.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;


using calravia.common.Exceptions;
using calravia.common.Logging;
using calravia.common.utils.resources;
using calravia.GaldeTix;

namespace calravia.common.utils.commandline
{
	/// <summary>
	/// Class to hold context of common utilities.
	/// </summary>
	public class ContextCommon
	{
	#region FIELDS

    /// <summary>
    /// Null until createLogger succeeds, and set back to null when it fails, so loadXML and
    /// loadXMLDefaultArgValues check it before writing.
    /// </summary>
    public static Logger log
    {
        get;
        private set;
    }

    /// <summary>
    /// Assigned only in the private constructor, so static calls made before CreateInstance find it
    /// null.
    /// </summary>
    public static ConsoleTracer consoleTrace
    {
        get;
        private set;
    }

    /// <summary>
    /// Set only after setClientLauncherConfig has confirmed the updater directory and executable,
    /// together with the two updater paths; null otherwise.
    /// </summary>
    public static string clientLauncherRootDir
    {
        get;
        private set;
    }

    public static string clientUpdaterRootDir
    {
        get;
        private set;
    }

    public static string clientUpdaterExeToRun
    {
        get;
        private set;
    }



    public const string XMLDefaultArgValuesEXE_SUFFIX = ".dflargs.xml";
    /// <summary>
    /// Stays null when loading failed or never ran; getXMLResourceErrMsg then falls back to the
    /// enum member name.
    /// </summary>
    private static XmlPropertiesFileParser resourceErrMsg = null;
    /// <summary>
    /// Filled by setClientLauncherConfig; every getCfgKey lookup reads from it.
    /// </summary>
    private static XmlPropertiesFileParser clientLauncherConfigXML = null;

    #endregion
    #region PUBLIC_METHODS_FOR_COMMON

    /// <summary>
    /// Never throws: a missing or unreadable file only prints a warning and leaves resourceErrMsg
    /// null.
    /// </summary>
    public static void loadXMLResourceErrMsg(string xmlFilePath)
	{
		try
		{
            consoleTrace.debug("Loading resource error messages from " + xmlFilePath);
			resourceErrMsg = new XmlPropertiesFileParser(xmlFilePath);
		}
		catch (FileNotFoundException)
		{
			consoleTrace.info("Warning: resource file not found. ");
			resourceErrMsg = null;
		}
		catch (System.Exception ex)
		{
            consoleTrace.info("Warning: problem with resource file: " + ex.Message);
			resourceErrMsg = null;
		}
	}


	/// <summary>
	/// Builds the message in up to three steps. It starts from "code -&gt; message", replaces that
	/// with the member name of ErrorCode in ErrorEnumType, then with the resource entry keyed
	/// "resource/errorMessages" plus the code when one exists. For ErrorCode 7 the key is
	/// "resource/errorMessages7". Any exception stops the chain and keeps the last value reached.
	/// </summary>
	private static String getXMLResourceErrMsg(BTException ex)
	{
		String msg = ex.ErrorCode + " -> " + ex.Message;

		try
		{
            // Parse ignores case, and a numeric string with no matching member still parses, in
            // which case ToString yields the digits.
            Enum enumCode = (Enum)Enum.Parse(ex.ErrorEnumType, ex.ErrorCode.ToString(), true);
			msg = enumCode.ToString();
			if (resourceErrMsg != null)
			{
				String code = "resource/errorMessages" + ex.ErrorCode;
				msg = resourceErrMsg.GetProperty(code, msg);
			}
		}
		catch (System.Exception) 
		{
			// looking for error message in resource or in errorCodes: the user-friendly message 
			//	is reserved only for known messages!!
		}

        return msg;
	}


	/// <summary>
	/// The file logger takes the tracer's current level and is then attached back to the tracer
	/// through resetLogger, so both write at the same level. On failure log becomes null; a
	/// BTException passes through unchanged, and anything else is wrapped as LoggerError.
	/// </summary>
	public static void createLogger(String userLogApp, String userLogDir)   
	{
		try
		{
			consoleTrace.debug("Creating log file on " + userLogDir);
			log = new Logger();
			log.SetLevel(consoleTrace.logLevel);
            log.SetLogFileParams(userLogApp, userLogDir);
			consoleTrace.resetLogger(consoleTrace.logLevel, log);
			log.Debug("Logger started with level set to " + consoleTrace.logLevel.ToString());
		}
		catch (BTException ex)
		{
			log = null;
			throw ex;			
		}
		catch (System.Exception ex)
		{
			log = null;
			throw (new BTException((int)ErrorCodes.LoggerError, ex.Message, typeof(ErrorCodes)));
		}
	}

	/// <summary>
	/// Needs createLogger to have succeeded; with log null the first call throws, and that surfaces
	/// as a LoggerError BTException. The same int sets the file logger and, cast to
	/// Logger.LogLevelType, the console tracer.
	/// </summary>
	public static void resetLoggerLevel(int logLevel)
	{
		try
		{
			log.Debug("Resetting log level to " + logLevel);
			log.SetLevel(logLevel);
			log.Info("Logger level reset to " + (Logger.LogLevelType)logLevel);
			consoleTrace.resetLogger((Logger.LogLevelType)logLevel, log);
		}
		catch (BTException ex)
		{
			throw ex;			
		}
		catch (System.Exception ex)
		{
			throw (new BTException((int)ErrorCodes.LoggerError, ex.Message, typeof(ErrorCodes)));
		}
	}


    /// <summary>
    /// Unlike loadXML, failures here map to ArgumentErrorCodes: DefaultArgValuesNotFound for a
    /// missing file, DefaultArgValuesLoadError for anything else.
    /// </summary>
    private static XmlPropertiesFileParser loadXMLDefaultArgValues(String xmlFilePath, bool alsoOnLogIfCan)
    {
        XmlPropertiesFileParser xmlPP = null;
        try
        {
            if (log != null)
            {
                log.Debug("Loading default arg values from " + xmlFilePath);
            }
            xmlPP = new XmlPropertiesFileParser(xmlFilePath);
        }
        catch (FileNotFoundException)
        {
            throw (new BTException((int)ArgumentErrorCodes.DefaultArgValuesNotFound, xmlFilePath, typeof(ArgumentErrorCodes)));
        }
        catch (System.Exception ex)
        {
            throw (new BTException((int)ArgumentErrorCodes.DefaultArgValuesLoadError, ex.Message, typeof(ArgumentErrorCodes)));
        }

        return xmlPP;
    }

    /// <summary>
    /// Runs in two passes. First, every command-line token must match an expected Argument. Then
    /// each expected argument still unset either fails as mandatory or takes its default from the
    /// XML. The defaults file is loaded before anything else, so a missing file fails parsing even
    /// when every argument is supplied.
    /// </summary>
    public static void parseArgsSyntax(String[] args, Argument[] expectedArgs, String xmlDefaultArgValuesFilePath, bool alsoOnLogIfCan)
	{
		try
		{
            XmlPropertiesFileParser xmlDefaults = loadXMLDefaultArgValues(xmlDefaultArgValuesFilePath, alsoOnLogIfCan);
			int i=0;
			while (i<args.Length)
			{
				Argument arg = Argument.findArgumentInArgList(args[i], expectedArgs);
				if (arg == null)
				{
					throw (new BTException((int)ArgumentErrorCodes.UnexpectedArgument, args[i], typeof(ArgumentErrorCodes)));
				}

                // The index moves forward only through setValue's return value, so setValue must
                // return more than i or the loop does not end.
                i = arg.setValue(args, i, xmlDefaults);
			}

			foreach (Argument arg in expectedArgs)
			{
				if (arg.IsArgValueSet == false)
				{					
					if (arg.IsMandatory == true)
					{
						throw (new BTException((int)ArgumentErrorCodes.ExpectedArgumentSet, arg.Alias, typeof(ArgumentErrorCodes)));
					}
					else
					{
                        arg.setValueDefault(xmlDefaults);
					}
				}
			} 
		}
		catch (BTException ex)
		{
			throw ex;
		}
		catch (System.Exception ex)
		{
			// Any non-BTException, such as an index error inside setValue, is reported as
			// WrongUsage with its message.
			throw (new BTException((int)ArgumentErrorCodes.WrongUsage, ex.Message, typeof(ArgumentErrorCodes)));
		}
	}


    private static XmlPropertiesFileParser loadXMLClient(String xmlFilePath)
    {
        return loadXML(xmlFilePath, "client launcher XML");
    }


    /// <summary>
    /// Clears all launcher state first, so a failure partway through leaves every path null rather
    /// than a mix of old and new values. Checks run in order: the root directory, the XML inside
    /// it, the subdirectory named by subdirUpdater, and the file named by exerunUpdater inside
    /// that. The first one missing throws.
    /// </summary>
    public static void setClientLauncherConfig(String rootdirClient, String theXMLClient, int consoleLevel)
    {
        try
        {
            // clear ALL!
            clientLauncherRootDir = null;
            clientUpdaterRootDir = null;
            clientUpdaterExeToRun = null;
            clientLauncherConfigXML = null; 

            // The console level is applied before any check and keeps the logger already attached
            // to the tracer.
            consoleTrace.resetLogger((Logger.LogLevelType)consoleLevel, consoleTrace.alsoLogger);
            consoleTrace.debug("Setting client launcher tree ...");
            consoleTrace.debug("... from " + rootdirClient);
            if (!Directory.Exists(rootdirClient))
            {
                throw new BTException((int)ErrorCodes.ConfirmNotRootDirClientLauncher, rootdirClient, typeof(ErrorCodes));
            }

            // GENERAL ENTRIES
            // read xml conf file
            String xmlClient = rootdirClient + Path.DirectorySeparatorChar + theXMLClient;
            clientLauncherConfigXML = loadXMLClient(xmlClient);
            if (clientLauncherConfigXML != null)
            {
                // subdir contains updater exe
                String updaterSubdir = rootdirClient + Path.DirectorySeparatorChar + getCfgKey("subdirUpdater");
                if (!Directory.Exists(updaterSubdir))
                {
                    throw new BTException((int)ErrorCodes.ConfirmNotRootDirClientLauncher, updaterSubdir, typeof(ErrorCodes));
                }

                // existence of updater exe
                String updaterSubdirExe = updaterSubdir + Path.DirectorySeparatorChar + getCfgKey("exerunUpdater");
                if (!File.Exists(updaterSubdirExe))
                {
                    throw new BTException((int)ErrorCodes.NofileConfigurationLauncher, updaterSubdirExe, typeof(ErrorCodes));
                }

                // OK: very well, all in place
                clientLauncherRootDir = rootdirClient;
                clientUpdaterRootDir = updaterSubdir;
                clientUpdaterExeToRun = updaterSubdirExe;
            }
        }
        catch (BTException ex)
        {
            throw ex;
        }
        catch (System.Exception ex)
        {
            throw (new BTException((int)ErrorCodes.ConfirmNotRootDirClientLauncher, rootdirClient + "; " + ex.Message, typeof(ErrorCodes)));
        }
    }

    /// <summary>
    /// Prefixes the key with "resource/" and treats a missing or empty value as
    /// NofileConfigurationLauncher naming the key. If the launcher XML was never loaded, the null
    /// dereference is caught and rethrown with the same code.
    /// </summary>
    public static String getCfgKey(String keyToRead)
    {
        try
        {
            String cfgKey = clientLauncherConfigXML.GetProperty("resource/" + keyToRead, null);
            if (String.IsNullOrEmpty(cfgKey))
            {
                throw new BTException((int)ErrorCodes.NofileConfigurationLauncher, keyToRead, typeof(ErrorCodes));
            }
            return cfgKey;
        }
        catch (BTException ex)
        {
            throw ex;
        }
        catch (System.Exception ex)
        {
            throw (new BTException((int)ErrorCodes.NofileConfigurationLauncher, keyToRead + ": " + ex.Message, typeof(ErrorCodes)));
        }
    }

    /// <summary>
    /// Starts from the Personal special folder. When appendSubDir is true it adds subdir, inserting
    /// a separator only if subdir does not already begin with one, so "logs" and "\logs" give the
    /// same result on Windows. subdir must then be non-null, or the failure is wrapped as
    /// ConfirmNotRootDirClientLauncher.
    /// </summary>
    public static String getUserLogDir(bool appendSubDir, String subdir)
	{
        try
        {
            consoleTrace.debug("Reading user local dir ... ");
            String userlogdir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (appendSubDir)
            {
                if (!subdir.StartsWith(Path.DirectorySeparatorChar + ""))
                {
                    userlogdir += Path.DirectorySeparatorChar;
                }
                userlogdir += subdir;
            }
            return userlogdir;
        }
        catch (BTException ex)
        {
            throw ex;
        }
        catch (System.Exception ex)
        {
            throw (new BTException((int)ErrorCodes.ConfirmNotRootDirClientLauncher, ex.Message, typeof(ErrorCodes)));
        }
	}


    /// <summary>
    /// Uses logDirParam when reuseLogDirParam is true, or else a fresh per-run directory, and
    /// returns whichever was used. The log file name comes from the config key "Log" plus AppAlias.
    /// </summary>
    public static String createLoggerForApp(String AppAlias, bool reuseLogDirParam, String logDirParam)
    {
        if (reuseLogDirParam)
        {
            createLogger(getLogApp(AppAlias), logDirParam);
            return logDirParam;
        }
        else
        {
            String uniqueUserLogDirForBTAppLog = getUserLogDirForBTAppLog();
            createLogger(getLogApp(AppAlias), uniqueUserLogDirForBTAppLog);
            return uniqueUserLogDirForBTAppLog;
        }
    }

    public static void createLoggerForApp(String AppAlias)
    {
        // Passing false means a fresh directory is always created; the returned path is discarded.
        createLoggerForApp(AppAlias, false, null);
    }

    

    public static String getUserLogDirForBTAppLog()
    {
        // The name is the date as yyyyMMdd, the time as HH_mm_ss and Random.Next(), joined by
        // underscores. The random part makes a clash between two runs started in the same second
        // unlikely.
        String tt = String.Format("{0}_{1}_{2}", DateTime.Now.ToString("yyyyMMdd"), DateTime.Now.ToString("HH_mm_ss"), new Random().Next().ToString());
        // The result sits under the Personal folder, inside the subdirectory named by the
        // UserLogSubdirBTAppLog key.
        return getUserLogDir(true, getCfgKey("UserLogSubdirBTAppLog") + Path.DirectorySeparatorChar + tt);
    }

    public static string getLogApp(String appName)
    {
        // For appName "Updater" this reads resource/LogUpdater.
        return getCfgKey("Log" + appName);
    }

    public static int getConsoleLevel(String appName)
    {
        // The key must exist, because getCfgKey throws on a missing or empty value; only the
        // conversion to int falls back to 1.
        String clevel = getCfgKey(appName + "ConsoleLevel");
        int tempInt = XmlPropertiesFileParser.GetIntPropertyValue(clevel, 1);
        return tempInt;
    }


    public static String getXMLResourceErrMsgPath()
    {
        // Both the root directory and the key come from setClientLauncherConfig, so it must have
        // completed first.
        return clientLauncherRootDir + Path.DirectorySeparatorChar + getCfgKey("ResourceErrMsg");
    }

    public static void loadXMLResourceErrMsg()
    {
        loadXMLResourceErrMsg(getXMLResourceErrMsgPath());
    }
#endregion


    /// <summary>
    /// Joins key and value, each followed by a space, quoting only the value when isPathname is
    /// true. For example, ("-d", "C:\My Dir", true) gives -d "C:\My Dir" with a trailing space.
    /// </summary>
    public static String getParameter(String key, String val, bool isPathname)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(getParameter(key, false));
        sb.Append(getParameter(val, isPathname));
        return sb.ToString();
    }

    public static String getParameter(String val, bool isPathname)
    {
        StringBuilder sb = new StringBuilder();
        if (isPathname)
        {
            sb.Append("\"" + val + "\"");
        }
        else
        {
            sb.Append(val);
        }
        // The trailing space lets the pieces be concatenated straight into one argument string.
        sb.Append(" ");
        return sb.ToString();
    }

    /// <summary>
    /// Blocks until the child exits and returns its exit code. OS-level start errors become
    /// RunConsoleAppNativeProblem and other errors RunConsoleAppProblem. The Process is closed in
    /// every case.
    /// </summary>
    public static int runConsoleApplication(String consoleAppPath, String arguments)
    {
        Process process = new Process();
        try
        {
            process.StartInfo.FileName = consoleAppPath;
            process.StartInfo.Arguments = arguments;
            // Without the shell, FileName has to name an executable, not a document or file
            // association.
            process.StartInfo.UseShellExecute = false;
            process.Start();
            process.WaitForExit();
            return process.ExitCode;
        }
        catch (Win32Exception ex)
        {
            throw (new BTException((int)ErrorCodes.RunConsoleAppNativeProblem, ex.Message, typeof(ErrorCodes)));
        }
        catch (System.Exception ex)
        {
            throw (new BTException((int)ErrorCodes.RunConsoleAppProblem, ex.Message, typeof(ErrorCodes)));
        }
        finally
        {
            process.Close();
        }
    }



    // UTILITY
    public static XmlPropertiesFileParser loadXML(String xmlFilePath, String xmlContentMsg)
    {
        // Writes to the file logger when one exists, otherwise to the console tracer. A missing
        // file becomes NoFileConfigXMLResource with the path and any other failure
        // XMLResourceError, so a normal return always carries a parser.
        XmlPropertiesFileParser xmlPP = null;
        try
        {
            if (log != null)
            {
                log.Info("Loading " + xmlContentMsg + " from " + xmlFilePath);
            }
            else
            {
                consoleTrace.debug("Loading " + xmlContentMsg);
            }
            xmlPP = new XmlPropertiesFileParser(xmlFilePath);
        }
        catch (FileNotFoundException)
        {
            throw (new BTException((int)ErrorCodes.NoFileConfigXMLResource, xmlFilePath, typeof(ErrorCodes)));
        }
        catch (System.Exception ex)
        {
            throw (new BTException((int)ErrorCodes.XMLResourceError, ex.Message, typeof(ErrorCodes)));
        }
       
        return xmlPP;
    }
    #region CONSTRUCTOR
    /// <summary>
    /// Reached only through CreateInstance, and it resets every static member, including a logger
    /// already created.
    /// </summary>
    private ContextCommon()
	{
        consoleTrace = new ConsoleTracer();
        log = null;
        clientLauncherConfigXML = null;
        clientLauncherRootDir = null;
        clientUpdaterRootDir = null;
        clientUpdaterExeToRun = null;
        resourceErrMsg = null;
	}
	#endregion
	
	#region Implement Singleton

	private static ContextCommon _instance;
	/// <summary>
	/// Builds the instance only while _instance is null. After ReleaseInstance, the next call
	/// builds a new one, which again wipes all static state.
	/// </summary>
	public static ContextCommon CreateInstance()
	{
		if ( _instance == null )
		{
			_instance = new ContextCommon();
		}
		return _instance;
	}

	public static ContextCommon GetInstance()
	{
        // Returns null before CreateInstance and after ReleaseInstance.
        return _instance;
	}

	public static void ReleaseInstance()
	{
		// Drops only the instance reference; static properties such as log and the launcher paths
		// keep their values.
		_instance = null; 
	}

	#endregion

    /// <summary>
    /// Treats an empty value the same as a missing node and throws ExpectedDefaultArgKey.
    /// </summary>
    public static string GetPropertyMandatory(XmlPropertiesFileParser xmlDevParams, string nodeName)
    {

        // nodeName is used exactly as given, without the "resource/" prefix that getCfgKey adds.
        string val = xmlDevParams.GetProperty(nodeName, null);
        if (String.IsNullOrEmpty(val))
        {
            throw new BTException((int)ArgumentErrorCodes.ExpectedDefaultArgKey, nodeName, typeof(ArgumentErrorCodes));
        }
        return val;
    }
}
}
