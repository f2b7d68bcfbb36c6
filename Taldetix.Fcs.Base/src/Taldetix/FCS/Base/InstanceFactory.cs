using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Cache key for the lookup. The extension must already be normalised by FixExtension and must
    /// not be null, because GetHashCode calls into it.
    /// </summary>
    internal struct ImplementationKey
    {
        private Type m_interfaceType;
        private string m_extension;
        private DocumentClasses m_documentClass;

        public ImplementationKey(Type interfaceType, string extension, DocumentClasses documentClass)
        {
            m_documentClass = documentClass;
            m_extension = extension;
            m_interfaceType = interfaceType;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            if (obj.GetType() != GetType())
                return false;

            var key = (ImplementationKey)obj;

            return ((m_interfaceType == key.m_interfaceType) && (m_extension == key.m_extension) && (m_documentClass == key.m_documentClass));

        }

        public override int GetHashCode()
        {
            return (m_interfaceType.GetHashCode() ^ m_extension.GetHashCode() ^ m_documentClass.GetHashCode());
        }

        public Type InterfaceType
        {
            get { return m_interfaceType; }
        }

        public String Extension
        {
            get { return m_extension; }
        }

        public DocumentClasses DocumentClass
        {
            get { return m_documentClass; }
        }
    }

    /// <summary>
    /// Process-wide singleton. It caches the parameterless constructor found for each interface,
    /// extension and class.
    /// </summary>
    public class InstanceFactory
    {
        private InstanceFactory()
        {
            cachedCtors = new Dictionary<ImplementationKey, ConstructorInfo>();
        }

        /// <summary>
        /// Returns null when no implementation is found, including after the "*" fallback.
        /// </summary>
        public static IReader CreateReader(string extension, DocumentClasses documentClass)
        {
            return (IReader)theFactory.CreateInstance(extension, typeof(IReader), documentClass);
        }

        public static IWriter CreateWriter(string extension, DocumentClasses documentClass)
        {
            return (IWriter)theFactory.CreateInstance(extension, typeof(IWriter), documentClass);
        }

        private object CreateInstance(string extension, Type interfaceNeeded, DocumentClasses documentClass)
        {
            // First, remove any period at the beginning of the extension, if any
            // Put to lowercase
            extension = FixExtension(extension);

            ImplementationKey key = new ImplementationKey(interfaceNeeded, extension, documentClass);

            // Find a ctor for a value of the required interface and extension
            ConstructorInfo ctorInfo = GetImplementation(key);

            // return an instance created for that ctor
            if (ctorInfo == null)
                return null;

            return CreateObject(ctorInfo);
        }

        /// <summary>
        /// The lock is released during the folder scan, so two threads may scan for the same key.
        /// The ContainsKey check stops the second Add from throwing.
        /// </summary>
        private ConstructorInfo GetImplementation(ImplementationKey key)
        {
            // Look in cache
            lock (cachedCtors)
            {
                if (cachedCtors.ContainsKey(key))
                    return cachedCtors[key];
            }

            // Not in cache
            ConstructorInfo ctor = FindImplementation(key);

            // Store in cache when an implementation was found
            lock (cachedCtors)
            {
                // Only hits are cached, so a missing implementation is rescanned on every request.
                if (ctor != null)
                {
                    if (!cachedCtors.ContainsKey(key))
                        cachedCtors.Add(key, ctor);
                }
            }

            return ctor;

        }

        private ConstructorInfo FindImplementation(ImplementationKey key)
        {

            // Build list of folders to look into
            string[] folders = AssemblyLocation.FindInstalledFileLocations();

            // Iterate through the located folders
            foreach (string sFolder in folders)
            {
                // Empty entries come from the registry or search-path splits.
                if (string.IsNullOrEmpty(sFolder)) continue;

                // Try to load every assembly available in the folder
                try
                {
                    // Iterate through the files
                    var files = Directory.GetFiles(sFolder, "*FCS*.dll");
                    foreach (string sModule in files)
                    {
                        // Exclude itself
                        string lower_case_module = sModule.ToLower(CultureInfo.InvariantCulture);
                        // Matching is done on the lower-cased full path, so these tests also hit
                        // folder names.
                        if (lower_case_module.Contains("taldetix.fcs.base.dll")) continue;

                        // Test to make sure we don't accidentally load any fcs.lite assembly
                        if (lower_case_module.IndexOf("fcs.lite") != -1) continue;

                        // Make sure we don't accidentally bind to unit test assemblies
                        if (lower_case_module.IndexOf("tests.dll") != -1) continue;

                        // Try to find a match
                        ConstructorInfo module_ctor = null;
                        try
                        {
                            module_ctor = CheckModuleForImplementation(sModule, key);
                        }
                        catch (Exception)
                        {
                            // This module can't be examined; carry on with the next one.
                        }

                        // Exit if we found what we wanted
                        if (module_ctor != null) return module_ctor;
                    }
                }
                catch (Exception) //Exceptions can be suppressed as we don't care if one particular dll fails
                {// Here, the folder can't be looked into - e.g. because of access permission, because we're looking for FCS... in other folders (as defined in search path) than our, or because it was dropped.
                }
            }

            // If we reach here, the implementation was not found.
            // If the extension is specific, we may have an Any extension in the
            // list of known extensions. Try that. 
            if (key.Extension != "*")
            {
                // Goes through GetImplementation so that the "*" result is cached under its own
                // key. It never recurses further, because "*" stops here.
                return GetImplementation(new ImplementationKey(key.InterfaceType, "*", key.DocumentClass));
            }

            // Nothing was found
            return null;
        }

        /// <summary>
        /// An exact type match is required, so subclasses of the attribute are not recognised.
        /// </summary>
        static private bool IsAssemblyAnFCSImplementation(Assembly ass)
        {
            foreach (Object o in ass.GetCustomAttributes(false))
            {
                if (o.GetType() == typeof(FcsImplementationAttribute))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Exact type match only; derived attribute types are ignored.
        /// </summary>
        static private Collection<Attribute> GetAttributes(Type t, Type attributeType)
        {
            var attrs = new Collection<Attribute>();

            foreach (Object o in t.GetCustomAttributes(false))
            {
                if (o.GetType() == attributeType)
                    attrs.Add(o as Attribute);
            }

            return attrs;
        }

        static private Attribute GetAttribute(Type t, Type attributeType)
        {
            foreach (Object o in t.GetCustomAttributes(false))
            {
                if (o.GetType() == attributeType)
                    return o as Attribute;
            }

            return null;
        }

        static private bool ImplementsExtension(Type t, string ext)
        {
            var attributes = GetAttributes(t, typeof(ExtensionImplementedAttribute));

            foreach (Attribute attr in attributes)
            {
                ExtensionImplementedAttribute PEIA = ((ExtensionImplementedAttribute)attr);
                // Both sides are normalised, so an attribute ".PDF" matches a request for "pdf".
                if (FixExtension(PEIA.Extension) == ext) return true;
            }

            return false;
        }

        static private DocumentClasses GetDocumentClass(Type t)
        {
            var attr = GetAttribute(t, typeof(FcsDocumentClassAttribute)) as FcsDocumentClassAttribute;
            if (attr == null)
                return DocumentClasses.None;

            return attr.SupportedDocumentClass;
        }

        static private bool IsDefaultConverter(Type t)
        {
            return (GetAttribute(t, typeof(DefaultConverterAttribute)) is DefaultConverterAttribute);
        }
        /// <summary>
        /// A default converter handles only the "*" request, never a specific extension.
        /// </summary>
        static private bool CanHandle(Type t, string extension)
        {
            // Does it presents an ExtensionImplementedAttribute with
            // the required extensions ?
            if (ImplementsExtension(t, extension)) return true;

            // Is it the default converter and can we handle anything ?
            if (extension == "*" && IsDefaultConverter(t)) return true;

            return false;
        }

        static private ConstructorInfo CheckModuleForImplementation(string sModule, ImplementationKey key)
        {
            try
            {
                // Load the assembly
                Assembly ass = Assembly.LoadFrom(sModule);

                if (ass == null) return null;

                // Is it an assembly containing FCS implementations ?
                if (!IsAssemblyAnFCSImplementation(ass)) return null;

                // Iterate through the types present in that assembly
                foreach (Type t in ass.GetTypes())
                {
                    // Does that type implement the interface ?
                    if (key.InterfaceType.IsAssignableFrom(t))
                    {
                        // Does that type implements that extension or is it the
                        // default converter (and extension is *) ?
                        if (CanHandle(t, key.Extension))
                        {
                            // We're looking for a document class by extension, so
                            // a provided document class of Any means find the best match
                            // for the extension, which can be any document class
                            if (key.DocumentClass == DocumentClasses.Any)
                                return GetCtor(t);

                            // An implemenentation registering for Any will handle any document class
                            var implementationClass = GetDocumentClass(t);
                            // A converter registered for Any handles every requested class.
                            if (implementationClass == DocumentClasses.Any || implementationClass == key.DocumentClass)
                                return GetCtor(t);
                        }
                    }
                }

                // We can reach here if :
                // - the module spcified can't be loaded
                // - the module does not define FCS Implementations
                // - implementations defined does not correspond to the specified types.
                return null;
            }
            catch (BadImageFormatException)
            {
                // Happens when loading native code DLLS
                return null;
            }
            catch (FileLoadException)
            {
                // this can happen if the DLL is already loaded into the process from a different
                // file at a different location, for example when an outdated version of mso.dll is loaded
                // from the apropriate folder for its current version
                return null;
            }
        }

        /// <summary>
        /// Requires a public parameterless constructor. A type without one returns null, and the
        /// search for that key ends there.
        /// </summary>
        static private ConstructorInfo GetCtor(Type t)
        {
            return t.GetConstructor(new Type[] { });
        }

        /// <summary>
        /// For example, ".PDF" becomes "pdf". Only one leading period is removed. The current
        /// culture is used for lower-casing.
        /// </summary>
        static private string FixExtension(string extension)
        {
            extension = extension.ToLower(CultureInfo.CurrentCulture);
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }

            return extension;
        }

        static private object CreateObject(ConstructorInfo info)
        {
            return info.Invoke(new object[] { });
        }


        /// <summary>
        /// Created once by the static initialiser, so the cache is shared by all callers.
        /// </summary>
        static private InstanceFactory theFactory = new InstanceFactory();

        private Dictionary<ImplementationKey, ConstructorInfo> cachedCtors;
    }
}
