using log4net;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{
    /// <summary>
    /// Holder for variables during parsing
    /// </summary>
    class Context
    {
        public int RecLength = -1;
        public int RecType = -1;
        public VarSizeBlock CurrentBlock;

    }
}
