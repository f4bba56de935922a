/*
 * Declares the P/Invoke surface for the native Windows libraries Sasm52.dll and Symdlg52.dll,
 * covering compiled PCD program files: their symbols, blocks, cross-references, headers and
 * downloadable-file lists. The enums mirror native numeric codes and flag bits. The structs use
 * sequential layout with Pack = 1 so they match native records byte for byte when passed by ref or
 * filled by native calls. Opaque handles are wrapped in single-IntPtr structs; a handle from an
 * Open or Create function goes to the functions of its group and is released by the matching Close
 * or Destroy call. The only managed logic is GetXrefLineNumber, which rebuilds a full
 * cross-reference line number from a PCDXREFREC.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace ElveRo.PG5.Build
{
    /// <summary>
    /// Static holder with no fields of its own, so it keeps no state; every call goes straight to
    /// the native library, and any state lives behind the native handles.
    /// </summary>
    public static class Sasm52
    {
        /// <summary>
        /// Sasm52.dll name
        /// </summary>
        public const string SASMDLL = "Sasm52.dll";

        //  The buffer size used for symbol names throughout DLL and EXE modules.
        public const int PCD_MAXSYMBOLLEN = 80;

        //  The buffer size used for symbol comments throughout DLL and EXE modules.
        public const int PCD_MAXCOMMENTLEN = 80;

        //  Max path length.
        public const int _MAX_PATH = 260;

        /// <summary>
        /// Symdlg52.dll name
        /// </summary>
        public const string SYMDLGDLL = "Symdlg52.dll";



        /////////////////////////////////////
        //
        //  PCDHEADER flag definitions
        //
        /////////////////////////////////////

        /// <summary>
        /// PCD  Flags 
        /// </summary>
        [Flags]
        public enum PCDSYMFLG : int
        {
            /// <summary>
            /// Each member is a single bit from 0x0001 to 0x0400, so a symbol's flags can combine
            /// any of them and each is tested with a bitwise AND; for example 0x0401 means PUBLIC
            /// and DEFINED.
            /// </summary>
            PUBLIC = 0x0001,   //  Symbol is public
            IST = 0x0002,   //   IST data type.
            FLOAT = 0x0004,   //  Float data type.
            GLOBALINC = 0x0008,   //  Included from a global file.
            ISARRAY = 0x0010,   //  PCD symbol is an array.
            VOLRAM = 0x0020,   //  Volatile RAM symbol
            AUTOALLOC = 0x0040,   //      Automatic allocation symbol
            TAGGROUPS = 0x0080,   // Has Tag Groups
            IEEE = 0x0100,   //  IEEE float data type.
            REFERENCED = 0x0200,   //  Symbol is referenced.
            DEFINED = 0x0400    //  Symbol was defined here.

        }

        /// <summary>
        /// Symbol scope flags
        /// </summary>
        [Flags]
        public enum PCDSCOPEFLAG : uint
        {
            /// <summary>
            /// The values are not declared in bit order; REFERENCED (0x4) is listed after ABS
            /// (0x80), but declaration order has no effect on the bits.
            /// </summary>
            FBOX = 0x1,
            MACRO = 0x2,
            LOCAL = 0x10,
            PUBLIC = 0x20,
            SYSTEM = 0x40,
            ABS = 0x80,

            REFERENCED = 0x4,
            COMM = 0x100, /* is a hardware comment tag */
            SYMCOMM = 0x200, /* is a symbol comment tag */

            /// <summary>
            /// CMPSYMBOL, CMPCOMMENT and CMPTAGS use bits 12 to 14, above every other scope bit, so
            /// they combine with those bits without overlap.
            /// </summary>
            CMPSYMBOL = 0x1000,
            CMPCOMMENT = 0x2000,
            CMPTAGS = 0x4000

        }

        /// <summary>
        /// Symbol Type
        /// </summary>
        public enum TYPE : int
        {
            /// <summary>
            /// Values are explicit and run from 0 to 26 without gaps, so every one fits in the Byte
            /// Type fields of PCDSYM and PCDSYM2; TYPE is passed as an int to PcdGetAbsSym.
            /// </summary>
            PCD_NOTYPE = 0,    //  Not used for compiled constants.
            PCD_LABTYPE = 1,    //  Code label.
            PCD_IOTYPE = 2,    //  Literal.
            PCD_FTYPE = 3,    //  Flag.
            PCD_TCTYPE = 4,    //  Timer/Counter.
            PCD_RTYPE = 5,    //  Register.
            PCD_KTYPE = 6,    //  Constant.
            PCD_FBTYPE = 7,    //  FBox.
            PCD_PBTYPE = 8,    //  PCS function block.
            PCD_COBTYPE = 9,    //  Cmd Out function block.
            PCD_XOBTYPE = 10,   //  AnaOut function block.
            PCD_SBTYPE = 11,   //  Subroutine/Function block.
            PCD_STTYPE = 12,    //  String Table block.
            PCD_TRTYPE = 13,   //  Truth Table block.
            PCD_TEXTTYPE = 14,   //  Text block.
            PCD_SEMATYPE = 15,   //  Semaphore.
            PCD_FBPARAMTYPE = 16,   //  FBox Parameter.
            PCD_DBTYPE = 17,   //  Data block.
            PCD_TTYPE = 18,
            PCD_CTYPE = 19,
            PCD_ITYPE = 20,
            PCD_OTYPE = 21,
            PCD_GROUPTYPE = 22,   //  Group.
            PCD_DBXTYPE = 23,   //  External Data block.
            PCD_IBTYPE = 24,    //  Ladder Diagram block.
            PCD_TIMETYPE = 25,    //  Time
            PCD_MACROTYPE = 26,   // Macro
            /// <summary>
            /// PCD_LASTTYPE shares the value 26 with PCD_MACROTYPE and marks the top of the range;
            /// converting 26 back to a name may give either member, so compare values, not names.
            /// </summary>
            PCD_LASTTYPE = 26,

        };

        /// <summary>
        ///  Units flags.
        /// </summary>
        public enum UNITS : int
        {
            /// <summary>
            /// Codes 0 to 7 fit in the low three bits; ANDing a Units byte with PCD_UNITSMASK keeps
            /// only those bits, e.g. 0x0B &amp; 7 = 3, which is PCD_FFPUNITS.
            /// </summary>
            PCD_DECUNITS = 0,
            PCD_BINUNITS = 1,
            PCD_ASCUNITS = 2,
            PCD_FFPUNITS = 3,
            PCD_HEXUNITS = 4,
            PCD_SECUNITS = 5,
            PCD_MSUNITS = 6,
            PCD_IEEEUNITS = 7,
            /// <summary>
            /// PCD_UNITSMASK has the same value as PCD_IEEEUNITS (7), so a name lookup for 7 is
            /// ambiguous.
            /// </summary>
            PCD_UNITSMASK = 7

        };

        /// <summary>
        /// Supported error codes in PCD
        /// </summary>
        public enum SASM : int
        {
            /// <summary>
            /// OK (0) is the success code; 1 to 21 report errors or cancellation, and LASTERROR
            /// repeats 21 as the upper bound of the range.
            /// </summary>
            OK = 0,                /*  No errors occurred.                     */
            HADERRORS = 1,                /*  Some Errors occurred.                   */
            CANCELLED = 2,                /*  ASM, LINK cancelled.                    */
            BADPARAMETER = 3,                /*  A parameter was not specified correctly.*/
            INPROGRESS = 4,                /*  ASM, LINK already in progress.          */
            BADFILENAME = 5,                /*  Path too long.                          */
            CHDIRFAILED = 6,                /*  Error Changing directory.               */
            FILEOPENERROR = 7,                /*  Error opening files.                    */
            FILEREADERROR = 8,                /*  Error reading files.                    */
            FILEWRITEERROR = 9,                /*  Error writing files.                    */
            FILECREATEERROR = 10,               /*  Error creating files.                   */
            ALLOCFAILED = 11,               /*  Memory allocation.                      */
            TOOMANYINCPATHS = 12,               /*  Too many Include paths.                 */
            TOOMANYINCFILES = 13,               /*  Too many Include files.                 */
            NOPCDFILENAME = 14,               /*  No PCD file specified.                  */
            NOSOURCEFILENAME = 15,               /*  No source files to assemble             */
            INTERNALERROR = 16,               /*  Internal programming error              */
            FATALASMERROR = 17,               /*  Assembly stopped                        */
            FATALLINKERROR = 18,               /*  Link stopped                            */
            BADFILE = 19,               /*  File is an invalid type.                */
            NOTFOUND = 20,               /*  File not found.                         */
            WRONGFILE = 21,               /*  Wrong file.                             */
                                                       // The following should be the last error message listed
            LASTERROR = 21,
        }

        /// <summary>
        /// Supported error codes in PCD expressions
        /// </summary>
        public enum EXPRERR : int
        {
            /// <summary>
            /// Only NONE has an explicit value and the rest count up by one, so INVALIDPATH is 1,
            /// SYNTAX 4, DIVIDEBYZERO 11 and MULTIDEFINEDSYMBOL 20; inserting a member in the
            /// middle would shift every later value away from the native codes.
            /// </summary>
            NONE = 0,
            INVALIDPATH,
            CANTOPENFILE,
            FILEREAD,
            SYNTAX,
            LINETOOLONG,
            VALUETOOBIG,
            VALUETOOSMALL,
            MISSINGCLOSINGBRACKET,
            MISSINGCLOSINGQUOTE,
            SYMBOLNOTFOUND,
            DIVIDEBYZERO,
            RECURSIVEINCLUDE,
            NOTEVALUATED,
            UNDEFEXTERNAL,
            RESERVEDWORD,
            ILLEGALFLOATOP,
            INCOMPATIBLETYPES,
            UNKNOWNSPECIALOP,
            MISSINGOPENBRACKET,
            MULTIDEFINEDSYMBOL
        };

        /// <summary>
        /// OK is 0 and every failure is negative, from -1 down to -13, so success is result == 0
        /// and failure is result &lt; 0; LASTERROR repeats -13 as the lowest bound.
        /// </summary>
        public enum PCDDATALIST : int
        {
            OK = 0,
            CANTOPEN = -1,
            BADFILE = -2,
            RDERROR = -3,
            NOSYMBOLS = -4,
            NOTFOUND = -5,
            BADSTHCS = -6,
            BADMLRCS = -7,
            BADAASCS = -8,
            BADSYMCS = -9,
            OUTOFMEM = -10,
            BADPARAM = -11,
            BADPCDVERS = -12,
            BADEXTCS = -13,
            // THE FOLLOWING SHOMD ALWAYS BE THE LAST ERROR MSG
            LASTERROR = -13
        }

        /// <summary>
        /// Fits in one byte, as PCDXREFREC.Flags does; the low six members are single bits, while
        /// MS2BITS covers the top two bits 0xC0, which GetXrefLineNumber reads as extra high bits
        /// of the line number rather than as a flag.
        /// </summary>
        [Flags]
        public enum XRFFLG : byte
        {
            DEFINED = 0x01,
            WRITTEN = 0x02,
            INDEXED = 0x04,
            FUPLA = 0x08,
            GRAFTEC = 0x10,
            BLKDEF = 0x20,
            MS2BITS = 0xC0
        }


        /// <summary>
        /// OK (0) is the valid case, and each nonzero value from 1 to 5 names one reason for
        /// rejection.
        /// </summary>
        public enum SYMVALID : int
        {
            OK = 0,  // valid
            FIRST_CHAR_INVALID = 1,  // first character invalid
            INVALID_CHARACTERS = 2,  // contains invalid characters
            RESERVED_WORD = 3,  // is reserved word
            SYMBOL_TOO_LONG = 4,  // symbol too long
            SYMBOL_TOO_SHORT = 5  // symbol too short
        }

        /// <summary>
        /// Passed as searchBy to PcdDataListFind; only the values 0 and 1 are defined.
        /// </summary>
        public enum PCDSEARCHBY : int
        {
            SYMBOL = 0,
            TYPEVALUE = 1
        }

        /// <summary>
        /// Passed to PcdDataListBuild and PcdDataListSort; the members count up from TYPE = 0 to
        /// MODULE = 3, so their order must stay in step with the native codes.
        /// </summary>
        public enum PCDSORTBY : int
        {
            TYPE = 0,
            VALUE,
            SYMBOL,
            MODULE
        }

        /// <summary>
        /// Set in PCDBFSDLG2DATA.dwOptionsFlags. The view bits are 0x1 to 0x4, the selection bits
        /// 0x100 and 0x200 and the highlight bits 0x1000 and 0x2000, so VIEWLIST | SELECTSYMBOL
        /// gives 0x101.
        /// </summary>
        [Flags]
        public enum PCDBFSDLG2FLG : uint
        {
            VIEWLIST = 0x00000001,  //  Show symbols in list view
            VIEWGROUP = 0x00000002,  // Show symbols in group view
            VIEWFLAT = 0x00000004,  // Show symbols in flat view
            HIDEGROUPSINLISTVIEW = 0x00000020,  // Hide groups in list view
            SELECTSYMBOL = 0x00000100,  //  Allow user to select a symbol
            SELECTGROUP = 0x00000200,  // Allow user to select a group
            HIGHLIGHTGROUPS = 0x1000,  // Don't allow user to select a symbol that is not a group
            HIGHLIGHTPARENTS = 0x2000
        }

        /// <summary>
        /// Used as PCDBFSDLG2DATA.dwTypeFlags. The underlying type is uint because GROUP needs bit
        /// 31 (0x80000000), which a positive int cannot hold.
        /// </summary>
        [Flags]
        public enum PCDTYPEFLAG : uint
        {
            R = 0x00000001,  // for register types
            T = 0x00000002,  // for Timer/Counter types
            C = 0x00000004,  // for constants
            F = 0x00000008,  // for flags
            I = 0x00000010,  // for instances types
            O = 0x00000020,  // for outputs types
            X = 0x00000040,  // for termstrips 
            DB = 0x00000080,  // for Data Blocks types
            DBX = 0X00000100,  // for External Data block
            IB = 0x00000200,  // for ladder diagram types
            S = 0x00000400,  // for Subroutines
            /// <summary>
            /// MEDIA is 0xFFF, covering bits 0 to 11: the eleven media bits above plus the unnamed
            /// 0x800, so (flags &amp; MEDIA) != 0 tests whether any media type is selected.
            /// </summary>
            MEDIA = 0x00000FFF,  // this combines the above, for convenience only
            COB = 0x00010000,  // for Command Output Blocks types
            XOB = 0x00020000,  // for Analogue Output Blocks types
            PB = 0x00040000,  // for PCS Blocks types
            FB = 0x00080000,  // for Function Blocks types
            SB = 0x00100000,  // for Subroutines
            ST = 0x00200000,  // for String Tables
            TR = 0x00400000,  // for Truth Tables
            /// <summary>
            /// BLOCKS is 0x00FF0000, covering COB through TR (bits 16 to 22) and the unnamed bit
            /// 23.
            /// </summary>
            BLOCKS = 0x00FF0000,  // this combines the above, for convenience only
            /// <summary>
            /// The members from here on use bits 24, 25 and 27 to 31, one bit each, so none of them
            /// overlaps MEDIA or BLOCKS.
            /// </summary>
            FBPARAM = 0x08000000,  // for function block params
            K = 0x10000000,  // for Constants
            TIME = 0x20000000,  // for Time
            MACRO = 0x40000000,  // for Macro
            GROUP = 0x80000000,
            SYMBOL = 0x01000000,
            ADDRESS = 0x02000000
        }

        /// <summary>
        /// DONTKNOW is -1 and the rest count up from 0: UNCHANGED 0, CHANGED 1, BIGGER 2, SMALLER
        /// 3, ADDED 4, DELETED 5, TYPECHANGED 6.
        /// </summary>
        public enum PCD_CB : int
        {
            DONTKNOW = -1,             //  Don't know / Don't care.
            UNCHANGED,         //  Symbol value wasn't changed.                    
            CHANGED,           //  Symbol value was changed in some way.           
            BIGGER,            //  Symbol value was bigger.                        
            SMALLER,           //  Symbol value was smaller.                       
            ADDED,             //  Symbol is new.                                  
            DELETED,           //  Symbol was deleted.                             
            TYPECHANGED,       //  Symbol type was changed; no value change.       
        }



        /// <summary>
        /// Two independent bits, so BUILDINFO | PCDINFO is 3; the second member shares the enum's
        /// name and is written qualified as PCDINFO.PCDINFO.
        /// </summary>
        [Flags]
        public enum PCDINFO : uint
        {
            BUILDINFO = 0x1,
            PCDINFO = 0x2
        }


        #region Structures

        /// <summary>
        /// Hardware and memory configuration of a PCD.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDHEADER
        {
            /// <summary>
            /// ByValArray with SizeConst 8 embeds exactly 8 bytes inline with no terminator
            /// assumed. With Pack = 1 the whole struct is 40 bytes: 8 name bytes, six uints, a
            /// ushort, two bytes and a final uint.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ProgName;
            public uint CodeStart;
            public uint CodeUsed;
            public uint CodeFree;
            public uint TextStart;
            public uint TextUsed;
            public uint TextFree;
            public ushort HInit;
            public byte Modified;
            public byte Feature;
            public uint Checksum;
        }

        /// <summary>
        /// PCD extended info
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDEXT
        {
            /// <summary>
            /// Three uints with no padding, 12 bytes; passed by ref together with PCDHEADER to
            /// PcdBlockInfoPcdCreate.
            /// </summary>
            public UInt32 ExtStart;
            public UInt32 ExtUsed;
            public UInt32 ExtFree;
        }

        /// <summary>
        /// Filter used to walk pcd symboles
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDDATAFILTER
        {
            /// <summary>
            /// ByValTStr with SizeConst 81 reserves PCD_MAXSYMBOLLEN plus one slot for the
            /// terminator; the default ANSI charset makes that 81 bytes inline, and a longer
            /// managed string is truncated to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string symbolName;
            /// <summary>
            /// moduleName takes _MAX_PATH (260) bytes, so the struct is 81 + 260 + 16 = 357 bytes
            /// with Pack = 1.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = _MAX_PATH)]
            public string moduleName;
            /// <summary>
            /// Raw UInt32 fields; PCDTYPEFLAG and PCDSCOPEFLAG are uint-based, so their values cast
            /// in unchanged, e.g. (uint)(PCDTYPEFLAG.R | PCDTYPEFLAG.F) gives 9.
            /// </summary>
            public UInt32 typeFlags;
            public UInt32 scopeFlags;
            /// <summary>
            /// PcdDataListBuild takes this struct as [In] ref, so any change the native side makes
            /// to these fields is not copied back.
            /// </summary>
            public UInt32 byValue;
            public UInt32 value;
        }

        /// <summary>
        /// PCD symbol
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDSYM
        {
            /// <summary>
            /// cannot return/set save pointers, so cannot pass in structure without allocation PCD_MAXSYMBOLLEN
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string lpszSymbolName;

            /// <summary>
            /// cannot return/set save pointers, so cannot pass in structure without allocation PCD_MAXCOMMENT
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string lpszComment;

            /// <summary>
            /// Module, Type, Units and Spare are four single bytes packed together, so Flags starts
            /// at byte offset 166 (81 + 81 + 4).
            /// </summary>
            public Byte Module;
            public Byte Type;
            public Byte Units;
            public Byte Spare;
            public uint Flags;
            /// <summary>
            /// Value is a signed Int32 here but a uint in PCDSYM2; both are 4 bytes with the same
            /// bits, and only the C# reading of values above 0x7FFFFFFF differs.
            /// </summary>
            public Int32 Value;
            public UInt32 ArraySize;
            public UInt32 BlockID;
            /// <summary>
            /// A string field with no MarshalAs attribute marshals as a pointer to an ANSI string,
            /// not as an inline buffer, so unlike the two names above it adds only pointer size to
            /// the layout.
            /// </summary>
            public string lpszExpression;
        }

        /// <summary>
        /// Fixed 272-byte layout with Pack = 1 (81 + 81 + four single bytes + 4 + 4 + 2 + 4 + 4 + 2
        /// + 2 + 4 + 80). It is passed by ref to the data list and xref functions, so adding,
        /// removing or resizing a field shifts every later offset and breaks those calls.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDSYM2
        {
            /// <summary>
            /// Name of the PCD symbol
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string SymbolName;

            /// <summary>
            /// Comment assigned to the PCD symbol
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string Comment;

            public Byte Module;

            /// <summary>
            /// Type of the symbol
            /// </summary>
            public Byte Type;

            /// <summary>
            /// Holds one UNITS code in a byte; ANDing it with PCD_UNITSMASK (7) isolates the low
            /// three bits.
            /// </summary>
            public Byte Units;

            /// <summary>
            /// Indicates the scope of the PCD symbol
            /// </summary>
            public Byte Spare;

            /// <summary>
            /// Additional symbol flags
            /// </summary>
            public uint Flags;

            /// <summary>
            /// Value of the symbol
            /// </summary>
            public uint Value;

            /// <summary>
            /// Array size
            /// </summary>
            public UInt16 ArraySize;

            /// <summary>
            /// Cross Reference Offset
            /// </summary>
            public UInt32 XrefOffset;

            /// <summary>
            /// Symbol Index (in symbol list)
            /// </summary>
            public UInt32 Index;

            /// <summary>
            /// Number of tag group names associated with the symbol
            /// </summary>
            public UInt16 nTagGroupNames;

            /// <summary>
            /// Size of attributes list
            /// </summary>
            public UInt16 nAttributes;

            /// <summary>
            /// PCD block identifier
            /// </summary>
            public UInt32 BlockID;

            /// <summary>
            /// Expression
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string sExpression;

        }

        /// <summary>
        /// Mixes two kinds of string field. The LPStr members are passed as pointers to ANSI
        /// strings the caller supplies, while szSymbol, szType, szValue and szComment are inline
        /// buffers of 81, 11, 129 and 81 bytes. Because PcdBrowseForSymbolDlg2 takes the struct by
        /// ref, the contents of those buffers are copied back after the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDBFSDLG2DATA
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszTitle;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszDevicePath;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszFilePaths;
            public UInt32 msgHelpMessage;
            /// <summary>
            /// dwTypeFlags and dwOptionsFlags are enum-typed but uint-based, so each marshals as a
            /// plain 4-byte value.
            /// </summary>
            public PCDTYPEFLAG dwTypeFlags;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszGroupTemplate;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszSymbolMasks;
            public Sasm52.PCDBFSDLG2FLG dwOptionsFlags;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszCurrentSymbol;

            /// <summary>
            /// PCD_MAXSYMBOLLEN + 1 evaluates to 81, matching the other symbol-name buffers.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = PCD_MAXSYMBOLLEN + 1)]
            public string szSymbol;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string szType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szValue;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string szComment;
        }

        /// <summary>
        /// Each handle type wraps one IntPtr, so it marshals exactly like the native pointer;
        /// separate struct types stop a data-list handle being passed where a file or block handle
        /// is expected. A default instance holds IntPtr.Zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HPCDDATALIST
        {
            public IntPtr handle;
        }
        /// <summary>
        /// Returned by PcdFileOpen and released by PcdFileClose; the file information functions
        /// take it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HPCDFILE
        {
            public IntPtr handle;
        }

        /// <summary>
        /// Returned by PcdChangedBlocksListOpen, read with the changed-block list functions and
        /// released by PcdChangedBlocksListClose.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HPCDCHANGEDBLOCKLIST
        {
            public IntPtr handle;
        }

        /// <summary>
        /// 20 bytes with Pack = 1: a ushort, two bytes and four uints; PcdChangedBlocksListGetRecEx
        /// fills it in place through ref.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDCHANGEDBLOCKREC
        {
            public ushort number;
            public byte type;
            public byte status;
            public uint newSize;
            public uint newOffset;
            public uint oldSize;
            public uint oldOffset;
        }

        /// <summary>
        /// Returned by PcdChangedBlocksDownloadListOpen and released by
        /// PcdChangedBlocksDownloadListClose.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HPCDBLOCKDOWNLOADLIST
        {
            public IntPtr handle;
        }

        /// <summary>
        /// 22 bytes with Pack = 1. The four bytes come first and number after them, the reverse of
        /// PCDCHANGEDBLOCKREC, so the two record types cannot be swapped even though they share
        /// field names.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDBLOCKDOWNLOADLISTREC
        {
            public byte segment;
            public byte status;
            public byte flags;
            public byte type;
            public ushort number;
            public uint newSize;
            public uint newOffset;
            public uint oldSize;
            public uint oldOffset;
        }

        /// <summary>
        /// Returned by PcdBlockInfoOpen and released by PcdBlockInfoClose.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HPCDBLOCKINFO
        {
            public IntPtr handle;
        }

        /// <summary>
        /// 26 bytes with Pack = 1, ending in a ushort crc after the 32-bit sum and bcc; filled
        /// through ref by PcdBlockInfoGetEx.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDBLOCKINFOREC
        {
            public byte segment;
            public byte type;
            public ushort number;
            public uint offset;
            public uint size;
            public uint fileOffset;
            public uint sum;
            public uint bcc;
            public ushort crc;
        }

        /// <summary>
        /// 15 bytes with Pack = 1, so some fields start at odd offsets, e.g. BlockNameNo at offset
        /// 9; the layout has no padding between fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDXREFREC
        {
            /// <summary>
            /// Holds XRFFLG bits. Its top two bits (0xC0) extend LineNo, which on its own is only
            /// the low 16 bits of the line number, so read the full value with GetXrefLineNumber.
            /// </summary>
            public byte Flags;
            public byte FileNo;
            public ushort LineNo;
            public ushort FupPage;
            public ushort FupFboxPos;
            public byte BlockType;
            public ushort BlockNameNo;
            public ushort MacroLine;
            public ushort MacroNameNo;
        }

        /// <summary>
        /// 518 bytes: the 15-byte record inline, three 81-byte name buffers and a 260-byte file
        /// name; PcdXrefListGetItem fills it through ref.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDXREFDATA
        {
            public PCDXREFREC XrefRec;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string szSymbolName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string szMacroName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
            public string szBlockName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = _MAX_PATH)]
            public string szFileName;
        }

        /// <summary>
        /// Returned by PcdXrefListOpen and released by PcdXrefListClose.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HXREFLIST
        {
            public IntPtr handle;
        }

        /// <summary>
        /// 272 bytes per record (a 260-byte path plus three uints); arrays of it are marshaled
        /// element by element, copied in and, for [In, Out] parameters, copied back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PCDDNLDFILEREC
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = _MAX_PATH)]
            public string szRelPath;	   // The path of the downloadable file 
            public UInt32 type; 	           // The type of downloadable file
            public UInt32 number;	       // The number of the downloadable file 
            public UInt32 status;	       // The status of the downloadable file 
        }

        #endregion


        #region UTILITY FUNCTIONS

        /// <summary>
        /// The result comes back as a raw int; bAcceptGroups marshals as a 4-byte BOOL and
        /// pszSymName as an ANSI string.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdIsSymbolValid(string pszSymName, bool bAcceptGroups);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdIsInternalSymbolValid(string pszSymName, bool bAcceptGroups);

        /// <summary>
        /// Native code writes pszSymbol without being told its length, so the StringBuilder must be
        /// created with enough capacity before the call; the marshaler passes a buffer of that
        /// capacity.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdGetSymbolFromFileName(string pszFName, [Out] StringBuilder pszSymbol);

        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdIsEncryptedFile(string pszFileName);

        /// <summary>
        /// The BOOL result comes back as bool; the text lands in pszSymbol, which needs its
        /// capacity set before the call.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdGetAbsSym([Out] StringBuilder pszSymbol, TYPE type, int value);

        [DllImport(Sasm52.SASMDLL)]
        public static extern uint PcdGetLocalSymbolName(string pszInSymbol, string pszBlockLine, [Out] StringBuilder pszOutSymbol);
        #endregion

        #region EXPRESSION FUNCTIONS
        /// <summary>
        /// pResult is out-only, so its managed value before the call is ignored; the status is
        /// returned as an int.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int EvaluateExpression(string pszExpression, out int pResult);

        /// <summary>
        /// The marshaler does not turn the IntPtr result into a string; pszFloat is the output
        /// buffer and needs its capacity set beforehand.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern IntPtr PcdIEEEFloatToA(float dwFloat, [Out] StringBuilder pszFloat);
        #endregion

        #region DIALOG FUNCTIONS
        /// <summary>
        /// pData goes by ref, so the inline result buffers of PCDBFSDLG2DATA are copied back; the
        /// bool result is a 4-byte BOOL.
        /// </summary>
        [DllImport(Sasm52.SYMDLGDLL)]
        public static extern bool PcdBrowseForSymbolDlg2(IntPtr hParentWnd, ref PCDBFSDLG2DATA pData);
        #endregion


        #region DATA LIST FUNCTIONS
        /// <summary>
        /// Returns the handle wrapper and reports an error code through pErrorNo; the handle must
        /// later be passed to PcdDataListClose.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern HPCDDATALIST PcdDataListOpen(string pcdFilename, out int pErrorNo);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdDataListClose(HPCDDATALIST hList);

        /// <summary>
        /// pFilter is [In] ref: the filter goes by address, but nothing is copied back, so the
        /// managed struct is unchanged after the call.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListBuild(HPCDDATALIST hList,
                                                [In] ref PCDDATAFILTER pFilter,
                                                PCDSORTBY sortBy);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListSort(HPCDDATALIST hList, PCDSORTBY sortBy);

        /// <summary>
        /// pSym is [In, Out] ref, so the record is copied to native memory before the call and back
        /// afterwards; index picks the entry in the list.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListGet(HPCDDATALIST hList, [In, Out] ref PCDSYM2 pSym, int index);

        /// <summary>
        /// startIndex and searchBackwards set where the search begins and which way it runs; pSym
        /// is copied both ways, as in PcdDataListGet.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListFind(HPCDDATALIST hList,
                                                [In, Out] ref PCDSYM2 pSym,
                                                PCDSEARCHBY searchBy,
                                                int startIndex,
                                                bool searchBackwards);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdDataListGetErrorMsg(HPCDDATALIST hList,
                                                         [Out] StringBuilder errorMsg,
                                                         int errorNo);

        /// <summary>
        /// The four StringBuilder outputs get no lengths, so each needs preset capacity;
        /// ppszFileName receives a raw pointer that the marshaler does not convert to a string.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdSym2ToStr(HPCDDATALIST hList, ref PCDSYM2 pSym,
                    [Out] StringBuilder type, [Out] StringBuilder value, [Out] StringBuilder scope,
                    [Out] StringBuilder properties, [In, Out] ref IntPtr ppszFileName);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListGetModuleNameEx(HPCDDATALIST hList, int moduleNumber, [Out] StringBuilder pszModuleName);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListHasTagGroupNames(HPCDDATALIST hList, out int numTagGroups);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListGetTagGroupName(HPCDDATALIST hList, int tagGroupNumber, [Out] StringBuilder pszTagGroupName);

        /// <summary>
        /// The marshaler passes a buffer the length of the managed array and copies it back, so the
        /// array needs at least numTagGroups elements.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListGetSymbolsTagGroups(HPCDDATALIST hList,
            int index, int numTagGroups, [Out] UInt16[] tagGroupNames);

        /// <summary>
        /// ppszAttributes crosses by ref as a raw pointer; the marshaler does not convert whatever
        /// it points to.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDataListGetSymbolsAttributes(HPCDDATALIST hList,
            int index, int numAttributes, [In, Out] ref IntPtr ppszAttributes);



        #endregion

        #region XREF FUNCTIONS
        /// <summary>
        /// pSym is [In] ref only, so the symbol is read but never updated on the managed side.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdCreateXrefDlg(IntPtr hWndParent, string pcdFilename,
                                                  [In] ref PCDSYM2 pSym,
                                                  string pszModuleName);

        /// <summary>
        /// Takes no arguments, so the caller names no dialog when destroying it.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdDestroyXrefDlg();
        #endregion

        #region FILE OPEN,CLOSE FUNCTIONS

        /// <summary>
        /// Pair with PcdFileClose; the HPCDFILE returned here is passed to every function in the
        /// file information group.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern HPCDFILE PcdFileOpen(string pszPcdFilename, out int pErrNo);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdFileClose(HPCDFILE hPcdFile);

        [DllImport(Sasm52.SASMDLL)]
        public static extern uint PcdFileGetIndex(HPCDFILE hPcdFile, int offset);
        #endregion

        #region FILE INFORMATION
        /// <summary>
        /// pPcdHeader goes by ref; the marshaler creates the 8-byte ProgName array when the struct
        /// is copied back.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetHeader(HPCDFILE hPcdFile, ref PCDHEADER pPcdHeader);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetBlockSize(HPCDFILE hPcdFile, int BlockType, int BlockNumber, out int pBlockSize);

        /// <summary>
        /// pDest is marshaled [Out] as a buffer of the array's own length, so it must hold at least
        /// BytesToRead bytes.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileReadBlock(HPCDFILE hPcdFile, int BlockType, int BlockNumber, int Offset,
                                           int BytesToRead, [Out] byte[] pDest);

        /// <summary>
        /// bFirst marshals as a 4-byte BOOL; the block type, number and size come back through out
        /// parameters.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetNextBlock(HPCDFILE hPcdFile, int Segment, out int pBlockType, out int pBlockNumber, out int pBlockSize, bool bFirst);

        /// <summary>
        /// Same outputs as PcdFileGetNextBlock, plus pBlockOffset.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetNextBlockEx(HPCDFILE hPcdFile, int Segment, out int pBlockType, out int pBlockNumber,
                                                        out int pBlockSize, out int pBlockOffset, bool bFirst);

        /// <summary>
        /// pSym uses the PCDSYM layout with its pointer-sized lpszExpression, not PCDSYM2.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetNextCalledBlock(HPCDFILE hPcdFile, int BlockType, int BlockNumber,
                                    ref PCDSYM pSym, bool bNoSymbolInfo, bool bFirst);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetBlockInfo(HPCDFILE hPcdFile, int BlockType, int BlockNumber, out int pAddress, out int pSize);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetBlockInfoEx(HPCDFILE hPcdFile, int BlockType, int BlockNumber,
                                                                out int pAddress, out int pSize, out int pOffset);
        #endregion

        #region SYMBOL USED TABLE
        /// <summary>
        /// Returns a bare IntPtr rather than a wrapper struct, so the type system does not tie it
        /// to PcdIsSymUsed and PcdSymUsedTableDestroy; the caller must track it by hand.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern IntPtr PcdSymUsedTableCreate(string pszCpuPath, string pszFilePath, out int errorNo);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdSymUsedTableDestroy(IntPtr hTable);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdIsSymUsed(IntPtr hTable,
                                              string pszSymbol,
                                              bool bOneSymbol,
                                              bool bGlobal);

        /// <summary>
        /// Needs no table handle; it takes only a mnemonic and an operand index.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdIsOperandWritten(string pszMnemonic, int nOperand);
        #endregion

        #region BLOCKINFO
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdBlockInfoBuildCreate(string pcdFilename, string infoPath);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdBlockInfoDelete(string infoPath, int segmentFlags);

        /// <summary>
        /// Both headers go by ref, and uid is a 64-bit value passed by value.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdBlockInfoPcdCreate(string infoPath,
                                                ref PCDHEADER pPcdHeader,
                                                ref PCDEXT pExtHeader,
                                                        int segmentFlags,
                                                        UInt64 uid);

        /// <summary>
        /// errMsg is written without a length argument, so it needs preset capacity.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdBlockInfoGetLastError([Out] StringBuilder errMsg, int errNo);

        /// <summary>
        /// pUid is written through out; the result is a 4-byte BOOL.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdCreateProjectUID(ref PCDHEADER pHeader,
                                                       out UInt64 pUid);

        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdGetProjectUid(string infoPath, out UInt64 pUid);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDisplayMemFreeFiles(IntPtr hWndParent, string infoPath);
        #endregion

        #region BlOCK COMPARISON
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDisplayChangedBlocks(IntPtr hWndParent,
                                                   string pcdFilename, string infoPath);

        /// <summary>
        /// Returns the handle and reports a count and an error code through two out ints.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern HPCDCHANGEDBLOCKLIST PcdChangedBlocksListOpen(string pcdFilename, string infoPath,
                                                  out int pnChangedBlocks, out int pErrNo);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdChangedBlocksListClose(HPCDCHANGEDBLOCKLIST hList);

        [DllImport(Sasm52.SASMDLL)]
        public static extern UInt64 PcdChangedBlocksListGetUid(HPCDCHANGEDBLOCKLIST hList);

        /// <summary>
        /// recNo is an Int32 record number, and the record is filled through ref into
        /// PCDCHANGEDBLOCKREC.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdChangedBlocksListGetRecEx(HPCDCHANGEDBLOCKLIST hList,
                                               Int32 recNo, ref PCDCHANGEDBLOCKREC pChangedBlockRec);

        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdBlockInfoBuildExists(string infoPath);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetUid(string pszFileName, out UInt64 pUid, out int pDbNumber);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileGetBuildKeyDBNumber(string pszFileName);
        #endregion

        #region AUTO DOWNLOADER
        /// <summary>
        /// Returns a handle; nBlocks comes back through out, and bRunning crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern HPCDBLOCKDOWNLOADLIST PcdChangedBlocksDownloadListOpen(string pcdFilename, string infoPath,
                                                     out int nBlocks, bool bRunning);

        /// <summary>
        /// Takes bSave and returns an int, unlike the void Close functions of the other handle
        /// types.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdChangedBlocksDownloadListClose(HPCDBLOCKDOWNLOADLIST hDnldList, bool bSave);

        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdChangedBlocksDownloadListGetRecEx(HPCDBLOCKDOWNLOADLIST hDnldList,
                                                   Int32 recNo, ref PCDBLOCKDOWNLOADLISTREC pBlockDownloadListRec);


        /// <summary>
        /// Three usage totals come back through out uints.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdChangedBlocksDownloadListGetUsed(HPCDBLOCKDOWNLOADLIST hDnldList,
             out uint pCodeUsed, out uint pTextUsed, out uint pDataUsed);
        #endregion

        #region BLOCKINFO FUNCTIONS
        /// <summary>
        /// Pair with PcdBlockInfoClose; the handle feeds PcdBlockInfoGetEx and the four address
        /// lookups.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern HPCDBLOCKINFO PcdBlockInfoOpen(string pszCpuPath, out int pErrNo);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdBlockInfoClose(HPCDBLOCKINFO hInfo);

        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdBlockInfoGetEx(HPCDBLOCKINFO hInfo,
                                                      Int32 blockType, Int32 blockNumber,
                                                      ref PCDBLOCKINFOREC pBlockInfoRec);


        // HPCDBLOCKINFO 
        [DllImport(Sasm52.SASMDLL)]
        public static extern UInt32 PcdBlockInfoGetPcdAddsA(HPCDBLOCKINFO hInfo, UInt32 dwFileAdds);

        /// <summary>
        /// The A lookups take a single UInt32, while the B lookups take a block type and number;
        /// all four return a UInt32 and need an open HPCDBLOCKINFO.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern UInt32 PcdBlockInfoGetPcdAddsB(HPCDBLOCKINFO hInfo, Int32 blockType, Int32 blockNumber);

        [DllImport(Sasm52.SASMDLL)]
        public static extern UInt32 PcdBlockInfoGetFileAddsA(HPCDBLOCKINFO hInfo, UInt32 dwPcdAdds);

        [DllImport(Sasm52.SASMDLL)]
        public static extern UInt32 PcdBlockInfoGetFileAddsB(HPCDBLOCKINFO hInfo, Int32 BlockType, Int32 BlockNumber);
        #endregion

        #region HANDLE MODULES
        /// <summary>
        /// bState and the result both marshal as 4-byte BOOLs.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdSetFuplaDnldInRun(string pszCpuPath, string pszModuleName, bool bState);


        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdGetFuplaDnldInRun(string pszCpuPath, string pszModuleName);
        #endregion

        #region DOWNLOADABLE FILES
        /// <summary>
        /// nFiles is written through out.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdFileHasDownloadableFiles(string pszPcdFilePath, out uint nFiles);

        /// <summary>
        /// pRecs is [In, Out]: records are copied to native memory and back, so the array must hold
        /// at least numRecs elements.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileReadDownloadableFilesListEx(string pszPcdFilePath, uint numRecs,
                                     [In, Out] PCDDNLDFILEREC[] pRecs);

        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdDownloadableFilesInfoDelete(string pszPcdFilePath, uint flags);

        /// <summary>
        /// pszErrMsg needs its capacity set beforehand, since no length is passed.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDownloadableFilesBuildInfoCreate(string pszPcdFilePath, [Out] StringBuilder pszErrMsg);

        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdDownloadableFilesPcdInfoCreate(string pszPcdFilePath);

        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdHasChangedDownloadableFiles(string pszPcdFilePath, out uint nFiles);

        /// <summary>
        /// As with PcdFileReadDownloadableFilesListEx, the array must hold at least numRecs records
        /// and is copied both ways.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdGetChangedDownloadableFilesEx(string pszPcdFilePath, uint numRecs,
                                               [In, Out] PCDDNLDFILEREC[] pRecs);


        /// <summary>
        /// [In] only: the records are copied to native memory and nothing is copied back.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern int PcdFileWriteDownloadableFilesListEx(string pszUplFilePath, uint numRecs,
                                                [In]PCDDNLDFILEREC[] pRecs);
        #endregion


        #region XREFLIST
        /// <summary>
        /// pSym is [In] ref, so the symbol is read but not updated; pErrNum is written through out.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern HXREFLIST PcdXrefListOpen(string pszPcdFileName, [In]ref PCDSYM2 pSym,
                                                        string pszModuleName, out int pErrNum);

        /// <summary>
        /// ppXrefData goes by ref and is filled as a PCDXREFDATA; pszString is an output buffer
        /// that needs preset capacity.
        /// </summary>
        [DllImport(Sasm52.SASMDLL)]
        public static extern bool PcdXrefListGetItem(HXREFLIST hList, int item,
                                                    ref PCDXREFDATA ppXrefData, [Out] StringBuilder pszString);


        [DllImport(Sasm52.SASMDLL)]
        public static extern void PcdXrefListClose(HXREFLIST hList);

        /// <summary>
        /// Rebuilds the full line number of a cross-reference record: LineNo supplies the low 16
        /// bits, and the flag bits 0xC0 shifted left by 10 become 0x10000 and 0x20000. For Flags =
        /// 0x40 and LineNo = 0x1234, 0x40 &lt;&lt; 10 = 0x10000, giving 0x11234 (70196); for Flags
        /// = 0xC5 the low bits 0x05 are masked off and 0x30000 is added.
        /// </summary>
        public static uint GetXrefLineNumber(PCDXREFREC rec)
        {
            // When neither top bit is set the shift would add 0, so the record's LineNo is
            // returned directly.
            if ((rec.Flags & (byte)Sasm52.XRFFLG.MS2BITS) != 0)
            {
                uint dwResult = rec.LineNo;
                // Masking before the shift matters: otherwise the lower flag bits, DEFINED through
                // BLKDEF, would shift into bits 10 to 15 and corrupt the line number.
                uint iMS2bits = (uint)(rec.Flags & (byte)Sasm52.XRFFLG.MS2BITS);
                // Move the two most significant flag bits to bits 16 and 17 of the line number
                dwResult += iMS2bits << 10;
                return dwResult;
            }
            return rec.LineNo;
        }
        #endregion
    }
}
