/*
 * Keeps one process-wide template manager that is created on first use and has its template index
 * loaded for the current language before anyone else can see it. Template versions are read once
 * in the constructor into static fields and passed to every index load. Changing TemplateLanguage
 * reloads the index on the existing instance, or only records the language if none exists yet.
 */
using System;
using log4net;
using ElveRo.PG5;
using ElveRo.PG5.XmlTemplateManager;

namespace ZALRIVO.WiringCheck.DeviceTemplate
{
    public class SingletonTemplateMgr : LanverexObjectManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SingletonTemplateMgr));
        /// <summary>
        /// Volatile so a thread that reads it outside the lock sees the fully built object.
        /// </summary>
        private static volatile SingletonTemplateMgr instance;
        private static readonly object syncRoot = new Object();
        private static string language = "en";
        /// <summary>
        /// Filled by the constructor and reused for every later index load, including reloads after
        /// a language change.
        /// </summary>
        private static VersionEx templateVersionStruct;
        private static VersionEx templateVersionContent;

        public static string TemplateLanguage
        {
            get { return language; }
            set
            {
                language = value;
                // When no instance exists yet, LoadTemplates returns at once; the new language is
                // used when Instance first builds the manager.
                LoadTemplates(instance);
            }
        }

        private SingletonTemplateMgr()
        {
            LanverexLib.GetTemplateVersion(out templateVersionStruct, out templateVersionContent);
        }

        public static SingletonTemplateMgr Instance
        {
            get
            {
                // Double-checked locking: the cheap null test skips the lock once the manager
                // exists, and the second test inside stops two threads from both building it.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            SingletonTemplateMgr created;
                            try
                            {
                                created = new SingletonTemplateMgr();
                                log.InfoFormat("LoadIndex {0} / {1}", templateVersionStruct, templateVersionContent);
                            }
                            catch (DllNotFoundException e)
                            {
                                log.ErrorFormat("Could not load saialib: {0}", e.Message);
                                // Rethrown with instance still null, so the next access tries
                                // again.
                                throw;
                            }

                            // published only once loaded: other threads read it without the lock
                            LoadTemplates(created);
                            instance = created;
                        }
                    }
                }
                return instance;
            }
        }

        private static void LoadTemplates(SingletonTemplateMgr mgr)
        {
            if (mgr == null) return;

            // A failed load is only logged; the manager stays usable but without a loaded index.
            if (!mgr.LoadIndex(TemplateLanguage, templateVersionStruct, templateVersionContent))
            {
                log.ErrorFormat("Cannot load templates index {0} / {1}", templateVersionStruct, templateVersionContent);
                log.Error("Make sure that the values templateVersionStruct and templateVersionContent");
                log.Error("in file \"SingletonTemplateMgr.cs\" are maching the template version values");
            }
        }
    }
}
