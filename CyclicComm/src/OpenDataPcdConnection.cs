/*
 * Same lazy setup as HwPcdConnection, except that the open data is loaded from a stored open-data
 * file with PcdReadOpendata, section GoOnline. Init creates the SComm object only while none
 * exists; Reinit discards it, then creates and loads again.
 */
using ElveRo.SCommWrapper;

namespace CyclicComm
{
    public class OpenDataPcdConnection : IPcdConnection
    {
        private readonly string applicationDirectory;
        private readonly string openDataFile;

        private ISComm sComm;
        private tagPCDOPENDATA openData;

        public OpenDataPcdConnection(string appDir, string openDataFile)
        {
            applicationDirectory = appDir;
            this.openDataFile = openDataFile;
            openData = new tagPCDOPENDATA();
        }

        public tagPCDOPENDATA OpenData
        {
            get
            {
                return openData;
            }
            set
            {
                openData = value;
            }
        }
        public ISComm SComm
        {
            get { return sComm; }
        }

        public void Init()
        {
            if (sComm == null)
            {
                sComm = CSComm.CreateObject(applicationDirectory);
                sComm.PcdReadOpendata(ref openData, openDataFile, "GoOnline", 0);
            }
        }

        public void Reinit()
        {
            sComm = null;
            Init();
        }
    }
}
