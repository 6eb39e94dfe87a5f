/*
 * Replaces the ResourceManager of resource classes in an assembly. Every compiler-generated type
 * with a static non-public field named resourceMan is passed to the callback, and a non-null
 * result is written into that field.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

using CalraVia.IRSplit.Common.Diagnostics;


namespace CalraVia.IRSplit.Common.Globalization
{
    public static class ResxManager
    {

        /// <summary>
        /// Name of the static field that receives the replacement.
        /// </summary>
        private const string k_fieldName = "resourceMan";
        

        #region public

        public static void InjectResourceManager(Assembly assembly, Func<Type, ResourceManager> injectCallback)
        {
            Check.ValidateNotNullPrecondition(assembly);
            Check.ValidateNotNullPrecondition(injectCallback);

            foreach (Module module in assembly.GetModules())
            {
                foreach (Type type in module.GetTypes())
                {
                    // Only types marked CompilerGenerated are looked at, and inherited attributes
                    // are ignored.
                    object[] attributes = type.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false);

                    if (attributes.Length > 0)
                    {
                        FieldInfo fieldInfo = type.GetField(k_fieldName, BindingFlags.Static | BindingFlags.NonPublic);

                        if (fieldInfo != null)
                        {
                            ResourceManager resourceManager = injectCallback(type);
                            // Returning null from the callback leaves that type's current value in
                            // place.
                            if (resourceManager != null)
                            {
                                fieldInfo.SetValue(null, resourceManager);
                            }
                        }
                    }
                }
            }
        }
    
        #endregion public

    }
}
