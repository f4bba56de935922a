/*
 * Reads symbols from a PCD file through the native Sasm52 data-list API. GetSymbols opens a handle
 * and builds a list of public symbols sorted by name. It fetches each entry and turns it into a
 * Symbol holding the media type, value, module name and tag group names, then closes the handle.
 * Every Symbol construction reuses the static sSB buffers, so their text must be copied out before
 * the next native call. If the file cannot be opened, GetSymbols returns null. An entry that fails
 * is logged and dropped. GetAllFlagsAndRegisters keeps only flag and register symbols, in a
 * dictionary keyed by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ElveRo.PG5.Build;
using static ElveRo.PG5.Build.Sasm52;
using log4net;

namespace ZALRIVO.WiringCheck.PcdFile.PcdBuild
{
    /// <summary>
    /// Message is overridden to return the text given to the constructor.
    /// </summary>
    public class SymbolsError : Exception
    {
        private readonly string mMsg;

        public SymbolsError(string msg)
        {
            mMsg = msg;
        }

        public override string Message
        {
            get { return mMsg; }
        }
    }

    /// <summary>
    /// this static StringBuilders are just here because we must avoid allocating/de-allocating
    /// small memory buffers. 
    /// </summary>
    static class sSB
    {
        /// <summary>
        /// The native calls fill these builders. Each call overwrites them, so their contents are
        /// only valid until the next symbol is read.
        /// </summary>
        public static StringBuilder Type = new StringBuilder(100);
        public static StringBuilder Value = new StringBuilder(100);
        public static StringBuilder Scope = new StringBuilder(100);
        public static StringBuilder Properties = new StringBuilder(100);
        public static StringBuilder TagName = new StringBuilder(100);
    }

    public class Symbol
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Symbol));

        public string MediaType { get; private set; }

        public uint MediaValue { get; private set; }

        /// <summary>
        /// Stays null when the symbol has no tag groups. HasTag accounts for this.
        /// </summary>
        public string[] Tags { get; private set; }

        public string Name { get { return Sym.SymbolName; } }

        public string Comment { get { return Sym.Comment; } }

        public int Size { get; set; }

        public PCDSYM2 Sym { get; set; }

        public string ModuleName;

        internal Symbol(HPCDDATALIST hpcddatalist, PCDSYM2 pSym, int index)
        {
            Sym = pSym;
            Size = 0;
            IntPtr pModuleName = IntPtr.Zero;

            // Fills the shared buffers and returns a native pointer to the module name. Of the
            // buffers, only Type is read here.
            Sasm52.PcdSym2ToStr(hpcddatalist,
                                ref pSym,
                                sSB.Type,
                                sSB.Value,
                                sSB.Scope,
                                sSB.Properties,
                                ref pModuleName);

            // Copies the module name out of native memory as an ANSI string.
            ModuleName = Marshal.PtrToStringAnsi(pModuleName);
            MediaType = sSB.Type.ToString().Trim();
            // The numeric value comes from the struct itself, not from the Value text buffer.
            MediaValue = pSym.Value;
            // A count of zero or less returns early, leaving Tags null.
            if (pSym.nTagGroupNames <= 0)
                return;

            var tagNames = new ushort[pSym.nTagGroupNames];
            Tags = new string[pSym.nTagGroupNames];

            int ret = 0;
            // Tag group ids are fetched first, using the entry's position in the built list. Each
            // id is then resolved to a name.
            if ((ret = Sasm52.PcdDataListGetSymbolsTagGroups(hpcddatalist, index,
                                                        pSym.nTagGroupNames,
                                                        tagNames)) != 0)
            {
                var msg = string.Format("PcdDataListGetSymbolsTagGroups: failed {0}", ret);
                log.Error(msg);
                // GetSymbols catches this error and leaves the symbol out of its result.
                throw new SymbolsError(msg);
            }

            for (var idx = 0; idx < pSym.nTagGroupNames; idx++)
            {
                if ((ret = Sasm52.PcdDataListGetTagGroupName(hpcddatalist, tagNames[idx], sSB.TagName)) != 0)
                {
                    var msg = string.Format("PcdDataListGetTagGroupName: failed {0}", ret);
                    log.Error(msg);
                    throw new SymbolsError(msg);
                }
                // Copied straight away because the next call overwrites TagName.
                Tags[idx] = sSB.TagName.ToString();
            }
        }

        public bool HasTag(string groupName)
        {
            if (Tags == null)
                return false;

            foreach (var tag in Tags)
            {
                // The comparison is ordinal and ignores case, so "Outputs" matches "OUTPUTS".
                if (String.Compare(groupName, tag, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }

        public bool HasTag(string[] tagNames)
        {
            // Returns true on the first matching name. An empty array gives false.
            foreach(var name in tagNames)
            {
                if (HasTag(name))
                    return true;
            }
            return false;
        }
    }

    public static class Symbols
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Symbols));


        /// <summary>
        /// Fetches all symbols from pcdFilename
        /// </summary>
        /// <returns>
        /// A list of symbols
        /// </returns>
        /// <remarks>
        /// Use SymbolsError exception to signal errors
        /// </remarks>
        public static List<Symbol> GetSymbols(string pcdFilename)
        {
            var symbols = new List<Symbol>();
            int ret;

            // The handle is closed on the open-failure path and after the loop.
            var hpcddatalist = Sasm52.PcdDataListOpen(pcdFilename, out ret);

            if (ret != 0)
            {
                log.Error(string.Format("{0} {1}", GetErrorMessage(hpcddatalist, ret), pcdFilename));
                Sasm52.PcdDataListClose(hpcddatalist);
                // Returning null lets callers tell an unreadable file apart from one with no
                // symbols.
                return null;
            }

            var n = CreateSymbolList(hpcddatalist);

            if (n == 0)
            {
                log.WarnFormat("No symbols found in {0}", pcdFilename);
            }

            var pcdsym2 = new PCDSYM2();

            for (var index = 0; index < n; index++)
            {
                int res;
                // A failed fetch is logged and skipped, and the loop moves on to the next index.
                if ((res = Sasm52.PcdDataListGet(hpcddatalist, ref pcdsym2, index)) != 0)
                {
                    log.Error(string.Format("{0} {1}", GetErrorMessage(hpcddatalist, res), pcdFilename));
                }
                else
                {
                    try
                    {
                        var symbol = new Symbol(hpcddatalist, pcdsym2, index);
                        symbols.Add(symbol);
                    }
                    catch(SymbolsError e)
                    {
                        // The symbol is dropped, but the remaining entries are still read.
                        log.Error(e.Message);
                    }
                }
            }

            Sasm52.PcdDataListClose(hpcddatalist);
            log.DebugFormat("Process {0} symbols from {1}", symbols.Count, pcdFilename);
            return symbols;
        }


        /// <summary>
        /// By simply reading the generated symbols and keeping those of symbol type 3 and 5
        /// </summary>
        /// <param name="pcdFilename"></param>
        public static Dictionary<string, Tuple<string, uint>> GetAllFlagsAndRegisters(string pcdFilename)
        {
            var symbols = GetSymbols(pcdFilename);
            if (symbols == null)
            {
                // An unreadable file becomes an exception. An empty file gives an empty
                // dictionary.
                throw new SymbolsError(string.Format("Cannot read the symbols of {0}", pcdFilename));
            }

            // ToDictionary throws if two kept symbols share a name.
            var symbolDict = symbols
                .Where(x => (x.Sym.Type == (int)TYPE.PCD_FTYPE) | (x.Sym.Type == (int)TYPE.PCD_RTYPE))
                .ToDictionary(k => k.Name, v => new Tuple<string, uint>(v.MediaType, v.MediaValue));
            log.DebugFormat("Process(filter) {0} symbols from {1}", symbolDict.Count, pcdFilename); 
               
            return symbolDict;
        }

        private static int CreateSymbolList(HPCDDATALIST hpcddatalist)
        {
            var filter = new PCDDATAFILTER();

            // The filter matches every name and all type flags, limited to public scope, with no
            // value filter.
            filter.symbolName = "*";
            filter.moduleName = "";
            filter.typeFlags = 0xFF;
            filter.scopeFlags = (uint)PCDSCOPEFLAG.PUBLIC;
            filter.byValue = 0;
            filter.value = 0;

            var n = Sasm52.PcdDataListBuild(hpcddatalist,
                                                    ref filter,
                                                    PCDSORTBY.SYMBOL);

            // A negative result from the build is treated as zero, so the caller reads no entries.
            return (n > 0) ? n : 0;
        }

        private static string GetErrorMessage(HPCDDATALIST hpcddatalist, int errorCode)
        {
            var errorMsg = new StringBuilder();
            // Fills the builder with the library's text for the error code.
            Sasm52.PcdDataListGetErrorMsg(hpcddatalist, errorMsg, errorCode);
            return errorMsg.ToString();
        }
    }
}
