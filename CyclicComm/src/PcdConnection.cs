/*
 * Connection around an SComm object and open data the caller has already prepared. Init and Reinit
 * therefore do nothing, and both values can be replaced through the setters.
 */
using ElveRo.SCommWrapper;

namespace CyclicComm
{
    public class PcdConnection : IPcdConnection
    {
        public PcdConnection(ISComm sComm, tagPCDOPENDATA openData)
        {
            SComm = sComm;
            OpenData = openData;
        }

        public tagPCDOPENDATA OpenData { get; set; }
        public ISComm SComm { get; set; }
        public void Init() { }
        public void Reinit(){ }
    }
}
