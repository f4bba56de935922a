/*
 * Connection that creates its SComm object lazily from the application directory and fills its
 * open data from the GoOnline section of a hardware setup file. Init does this only while no SComm
 * object exists; Reinit drops the object and repeats the setup. PcdChannel later reads and writes
 * OpenData when it connects.
 */
using ElveRo.SCommWrapper;

namespace CyclicComm
{
    public class HwPcdConnection : IPcdConnection
    {
        private readonly string applicationDirectory;
        private readonly string hardwareFile;

        private ISComm sComm;
        private tagPCDOPENDATA openData;

        public HwPcdConnection(string appDir, string hwFile)
        {
            applicationDirectory = appDir;
            hardwareFile = hwFile;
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
                sComm.PcdRdChanSetupFromIni(hardwareFile, "GoOnline", ref openData);
            }
        }

        public void Reinit()
        {
            sComm = null;
            Init();
        }
    }
}
