/*
 * Creates objects from types named by assembly file name and full type name, loading the assembly
 * on demand. CreateInstance resolves a TypeInfo through two caches: _GetType keeps loaded types
 * keyed by TypeInfo, and _GetAssembly keeps loaded assemblies keyed by lower-case assembly ID, so
 * each assembly and type is loaded once per instance. An assembly is sought first under its
 * candidate file names as given, then in the registered probing directories. Load failures are
 * reported through LoadAssemblyError rather than thrown. Static helpers separately build objects
 * through non-public constructors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CalraVia.IRSplit.Common.Collections;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Common.Reflection
{
    public class ActivationService : Singleton<ActivationService>
    {
        #region Events

        /// <summary>
        /// Raised for each candidate file that Assembly.LoadFrom fails to load; the exception is
        /// passed in the event arguments and is otherwise swallowed.
        /// </summary>
        public event EventHandler<ExceptionEvArgs> LoadAssemblyError;

        #endregion

        #region Private Members

        private readonly IDictionary<TypeInfo, Type> m_oTypeMap = new Dictionary<TypeInfo, Type>(7);
        private readonly IDictionary<string, Assembly> m_oAssemblyMap = new Dictionary<string, Assembly>(7);
        /// <summary>
        /// Directories registered through AddProbingPath, stored lower-cased and only if they
        /// existed when added.
        /// </summary>
        private readonly Set<string> m_oProbingPathSet = new Set<string>();
        #endregion Private Members

        #region Constructors

        private ActivationService()
        {
        }

        #endregion Constructors

        #region Protected Routines

        private void _RaiseLoadAssemblyErrorEvent(Exception oException)
        {
            if (LoadAssemblyError != null)
                LoadAssemblyError(this, new ExceptionEvArgs(oException));
        }

        #endregion Protected Routines

        #region Private Routines

        /// <summary>
        /// Holds the type-map lock while loading, and loading takes the assembly-map lock inside
        /// it; every path here takes the two locks in that order. If loading throws, nothing is
        /// cached and the next call retries.
        /// </summary>
        private Type _GetType(TypeInfo oTypeInfo)
        {
            lock (m_oTypeMap)
            {
                if (!m_oTypeMap.ContainsKey(oTypeInfo))
                    m_oTypeMap.Add(oTypeInfo, _LoadType(oTypeInfo));

                return m_oTypeMap[oTypeInfo];
            }
        }

        /// <summary>
        /// Searches only the assembly's first module and compares full names case-sensitively, so
        /// "Ns.Plugin" does not match "ns.plugin".
        /// </summary>
        private Type _LoadType(TypeInfo oTypeInfo)
        {
            Assembly oAsm = _GetAssembly(oTypeInfo);

            // L'unico modulo è in posizione zero, per costruzione
            // del CLR: vedi doc. di Module.
            Module oModule = oAsm.GetModules()[0];

            Type foundType = null;
            foreach (Type type in oModule.GetTypes())
            {
                if (type.FullName == oTypeInfo.FullTypeName)
                {
                    foundType = type;
                    break;
                }
            }

            if (foundType == null)
                throw new CalraVia.IRSplit.Common.Reflection.TypeLoadException("Type not found: \"" + oTypeInfo.FullTypeName + "\"");

            return foundType;
        }

        private Assembly _GetAssembly(TypeInfo oTypeInfo)
        {
            lock (m_oAssemblyMap)
            {
                if (!m_oAssemblyMap.ContainsKey(oTypeInfo.AssemblyID))
                    m_oAssemblyMap.Add(oTypeInfo.AssemblyID, _LoadAssembly(oTypeInfo));

                return m_oAssemblyMap[oTypeInfo.AssemblyID];
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the load fails, after raising LoadAssemblyError
        /// with the cause.
        /// </summary>
        private Assembly _TryLoad(string strFileName)
        {
            #region Preconditions

            Assembly foundAsm = null;

            #endregion

            #region Code

            try
            {
                foundAsm = Assembly.LoadFrom(strFileName);
            }
            catch (Exception oException)
            {
                _RaiseLoadAssemblyErrorEvent(oException);
            }

            #endregion

            return foundAsm;
        }

        /// <summary>
        /// Tries each name from TypeInfo.FileNames in order (for an ID without extension, .dll
        /// before .exe), then the first existing match in the probing paths. Throws
        /// FileNotFoundException when no probing path holds a candidate file.
        /// </summary>
        private Assembly _LoadAssembly(TypeInfo oTypeInfo)
        {
            Assembly foundAsm = null;

            foreach (string fileName in oTypeInfo.FileNames)
            {
                foundAsm = _TryLoad(fileName);
                if (foundAsm != null)
                    return foundAsm;
            }

            string strFullFileName = _TryFindFileIntoProbingPaths(oTypeInfo);
            if (!string.IsNullOrEmpty(strFullFileName))
                return _TryLoad(strFullFileName);

            throw new FileNotFoundException("Assembly not found: \"" + oTypeInfo.AssemblyID + "\"");
        }

        /// <summary>
        /// Scans the directories in the set's iteration order and, within each, the candidate names
        /// in order; returns the first file that exists, or an empty string.
        /// </summary>
        private string _TryFindFileIntoProbingPaths(TypeInfo oTypeInfo)
        {
            foreach (string strPath in m_oProbingPathSet)
            {
                foreach (string strFileName in oTypeInfo.FileNames)
                {
                    string strFullFileName = Path.Combine(strPath, strFileName);
                    if (File.Exists(strFullFileName))
                        return strFullFileName;
                }
            }
            return string.Empty;
        }

        #endregion Private Routines

        #region Public Routines

        #region Static Routines

        public static T InvokePrivateConstructor<T>()
        {
            Type oType = typeof(T);
            return (T)InvokePrivateConstructor(oType);
        }

        public static T InvokePrivateConstructor<T, TData>(TData data)
        {
            Type oType = typeof(T);
            return (T)InvokePrivateConstructor<TData>(oType, data);
        }

        /// <summary>
        /// Looks up a non-public instance constructor with no parameters. The generic overloads
        /// match a single parameter of the static type TData, not the runtime type of data.
        /// </summary>
        public static object InvokePrivateConstructor(Type type)
        {
            ConstructorInfo ci = type.GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance,
                null, new Type[0], null
                );

            return ci.Invoke(null);
        }

        public static object InvokePrivateConstructor<TData>(Type type, TData data)
        {
            ConstructorInfo ci = type.GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance,
                null, new Type[] { typeof(TData) }, null
                );

            return ci.Invoke(new object[] { data });
        }

        #endregion

        /// <summary>
        /// Every path is attempted even after one fails; a null list throws before any path is
        /// added.
        /// </summary>
        public bool AddProbingPaths(IEnumerable<string> oFullPathList)
        {
            Check.ValidateNotNullPrecondition(oFullPathList);

            // True only when every path was added; false if any path failed.
            bool bAllAdded = true;
            foreach (string fullPath in oFullPathList)
            {
                bool bAdded = AddProbingPath(fullPath);
                if (!bAdded)
                    bAllAdded = false;
            }

            return bAllAdded;
        }

        public bool AddProbingPath(string strFullPath)
        {
            if (string.IsNullOrEmpty(strFullPath))
                return false;

            strFullPath = strFullPath.ToLower();

            if (Directory.Exists(strFullPath))
            {
                m_oProbingPathSet.Add(strFullPath);
                return true;
            }

            return false;
        }

        public object CreateInstance(TypeInfo oTypeInfo)
        {
            Check.ValidateNotNullPrecondition(oTypeInfo);

            Type type = _GetType(oTypeInfo);

            // Activator.CreateInstance needs a public parameterless constructor on the resolved
            // type.
            return Activator.CreateInstance(type);
        }

        public object CreateInstance(string strAsmFileName, string strTypeName)
        {
            return CreateInstance(new TypeInfo(strAsmFileName, strTypeName));
        }

        /// <summary>
        /// Returns null when the assembly file or the type cannot be found. TypeLoadException here
        /// is this namespace's own exception, thrown by _LoadType. Any other exception, such as an
        /// invalid argument, still propagates.
        /// </summary>
        public object TryCreateInstance(string strAsmFileName, string strTypeName)
        {
            object instance = null;

            try
            {
                instance = CreateInstance(new TypeInfo(strAsmFileName, strTypeName));
            }
            catch (FileNotFoundException)
            {
            }
            catch (TypeLoadException)
            {
            }

            return instance;
        }

        #endregion Public Routines

        #region Public Properties

        public System.Collections.ObjectModel.ReadOnlyCollection<string> ProbingPaths
        {
            get 
            {
                #region Code
                // Returns a copy, so later AddProbingPath calls do not change a collection already
                // handed out.
                List<string> oList = new List<string>(m_oProbingPathSet);
                #endregion
                return new System.Collections.ObjectModel.ReadOnlyCollection<string>(oList);            
            }
        }

        #endregion Public Properties

    }
}
