/*
 * Static helpers that read an assembly's location, simple name and version. The directory comes
 * from the full path of the assembly's first module; the name and version are cut out of the
 * comma-separated Assembly.FullName string.
 */
using System;
using System.IO;
using System.Reflection;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Common.Reflection
{
    public static class AssemblyUtility
    {
        #region Public Routines

        public static string GetAssemblyDirectory(Assembly oAsm)
        {
            Check.ValidateNotNullPrecondition(oAsm);

            // A (possible?) module FQName is C:/Progtra~1/AppName/servizio.exe
            Module[] aModules = oAsm.GetModules();
            // The module file's parent folder is returned; e.g. a module at C:\App\bin\Tool.dll
            // gives C:\App\bin.
            FileInfo oFileInfo = new FileInfo(aModules[0].FullyQualifiedName);
            return oFileInfo.Directory.FullName;            
        }

        public static DirectoryInfo GetAssemblyDirectoryInfo(Assembly oAsm)
        {
            Check.ValidateNotNullPrecondition(oAsm);

            // A (possible?) module FQName is C:/Progtra~1/AppName/servizio.exe
            Module[] aModules = oAsm.GetModules();
            FileInfo oFileInfo = new FileInfo(aModules[0].FullyQualifiedName);
            return oFileInfo.Directory;            
        }

        public static string GetAssemblySimpleName(Assembly assembly)
        {
            Check.ValidateNotNullPrecondition(assembly);

            string strFullName = assembly.FullName;
            string[] aParts = strFullName.Split(',');
            return aParts[0];
        }

        public static Version GetAssemblyVersion(Assembly assembly)
        {
            Check.ValidateNotNullPrecondition(assembly);

            string strFullName = assembly.FullName;
            string[] aParts = strFullName.Split(',');
            string strVerNum = aParts[1].ToLower();
            strVerNum = strVerNum.Replace("version=", "");
            strVerNum = strVerNum.Trim();
            return new Version(strVerNum);
        }

        public static string GetExecutingAssemblyDirectory()
        {
            return GetAssemblyDirectory(Assembly.GetExecutingAssembly());
        }

        public static DirectoryInfo GetExecutingAssemblyDirectoryInfo()
        {
            return GetAssemblyDirectoryInfo(Assembly.GetExecutingAssembly());
        }

        #endregion
    }

    /// <summary>
    /// Thrown by ActivationService when an assembly loads but holds no type with the requested full
    /// name; it is distinct from System.TypeLoadException.
    /// </summary>
    public class TypeLoadException : Exception
    {
        #region Constructors

        public TypeLoadException(string strMsg) : base(strMsg)
        { }

        #endregion
    }    
}
