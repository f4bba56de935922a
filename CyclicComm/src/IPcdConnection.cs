/*
 * What a channel needs from a connection: the SComm object, its open data, and the setup calls.
 */
using ElveRo.SCommWrapper;

namespace CyclicComm
{
    public interface IPcdConnection
    {
        tagPCDOPENDATA OpenData { get; set; }
        ISComm SComm { get; }

        void Init();
        void Reinit();
    }
}
