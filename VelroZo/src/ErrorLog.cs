/*
 * Appends error messages to ErrorLog.txt in the working directory through one writer that stays
 * open from construction until CloseFile is called.
 */
using System.IO;

namespace VelroZo
{
    public class ErrorLog
    {
        FileStream FS;
        StreamWriter SW;

        public ErrorLog()
        {
            FS = new FileStream("ErrorLog.txt", FileMode.Append, FileAccess.Write);
            SW = new StreamWriter(FS);
            SW.BaseStream.Flush();
        }

        public void WriteToFile(string strErrMsg)
        {
            // The line break goes before each message, not after it, and the text may stay
            // buffered until CloseFile flushes it.
            SW.Write("\r\n" + strErrMsg);
        }

        public void CloseFile()
        {
            SW.Flush();
            SW.Close();
        }
    }
}
