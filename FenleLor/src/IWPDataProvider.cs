using System.Runtime.InteropServices;

namespace FenleLor 
{
    // marker for exception class to make access to the user interface impossible 
    public class EWPCanntoGetInterface: System.Exception
    {
        public EWPCanntoGetInterface(string text): base(text)
        {

        }
    }

    // basic interface to access streams. It is needed to make it possible to access
    // files from within the ole dll. You have to implement that interface if you want
    // to write data directly into a stream.
    // buffer handling:
    // before you enter any other method, you must allocate a local scratch buffer
    // and obtain it using the MakeBuffer method. It's your responsibility to release
    // that buffer after you finished or calling the object destructor
    // ReadData gets the data from the stream into the local scratchbuffer
    // WriteData pushes the data into the stream
    // Seek sets the new position within the stream and returns the new position
    // Size returns the size of the stream 
    public class Stream2WPStream : IWPStream
    {
        /// <summary>
        /// The stream is not owned here. Close drops the reference but never closes or disposes the
        /// stream.
        /// </summary>
        private System.IO.Stream myStream;
        private int buflen;
        /// <summary>
        /// Unmanaged scratch buffer shared with the native editor. Every read and write passes
        /// through it, so it must exist before ReadData or WriteData is called.
        /// </summary>
        private System.IntPtr buffer;
        /// <summary>
        /// Managed mirror of the unmanaged buffer, sized the same, because Marshal.Copy and Stream
        /// both work on byte arrays.
        /// </summary>
        private byte[] charbuf;
        /// <summary>
        /// Holds only the message of the most recent failure. A later success does not clear it.
        /// </summary>
        private string FLastException;

        public Stream2WPStream(System.IO.Stream stream)
        {
            myStream = stream;
            // Default scratch size is 32 KB when the caller gives none.
            buflen = 32768;
        }

        public Stream2WPStream(System.IO.Stream stream, int Buflen)
        {
            myStream = stream;
            buflen = Buflen;
            // Requests below 1024 bytes are raised to 1024, so a buffer of 1 KB or more is
            // guaranteed.
            if (buflen < 1024) buflen = 1024;
        }



        /// <summary>
        /// Must be called before any other method. It allocates the buffers and reports their
        /// address and usable size back through the ref arguments. Calling it twice allocates
        /// again, and the first unmanaged block is never freed.
        /// </summary>
        public void MakeBuffer(ref int DataPtr, ref int DataMax)
        {
            // calc. needed buffersize

            if (DataMax > buflen)
            {
                // A request larger than the current size but under 1 MB is taken exactly. For
                // example, DataMax 100000 gives a buflen of 100000. Requests of 1 MB or more are
                // not honoured. The size then only grows to at least 200 KB, and DataMax is cut
                // down to that.
                if (DataMax < 1048576)
                {
                    buflen = DataMax;
                }
                else
                {
                    if (buflen < 204800) buflen = 204800;
                }
            }

            // 16 bytes of slack are allocated beyond buflen, but only buflen is reported to the
            // caller as usable.
            buffer = Marshal.AllocCoTaskMem(buflen+16);
            charbuf = new byte[buflen + 16];

            // The address is narrowed to 32 bits to match the int parameter, so this only holds in
            // a 32-bit process.
            DataPtr = buffer.ToInt32();
            DataMax = buflen;
        }

        /// <summary>
        /// Frees the unmanaged buffer that MakeBuffer obtained. After this, ReadData and WriteData
        /// would throw on the null stream, and their catch blocks turn that into -1.
        /// </summary>
        public void Close()
        {
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(buffer);
            buflen = 0;
            myStream = null;
        }

        /// <summary>
        /// Len must not exceed the buffer size. Returns the bytes read, which is 0 at end of
        /// stream, or -1 on an exception, with the message kept for GetExceptionText.
        /// </summary>
        public int ReadData(int Len)
        {
            try
            {
                int done = myStream.Read(charbuf, 0, Len);
                // Only the bytes actually read are copied, so any remainder of the unmanaged
                // buffer keeps its old content.
                System.Runtime.InteropServices.Marshal.Copy(charbuf, 0, buffer, done);
                return done;
            }
            catch (System.Exception e)
            {
                FLastException = e.Message;
                return -1;
            }
        }

        /// <summary>
        /// Returns Len on success, or -1 if the copy or the stream write throws.
        /// </summary>
        public int WriteData(int Len)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(buffer,charbuf, 0, Len);
                myStream.Write(charbuf, 0, Len);
                return Len;
            }
            catch (System.Exception e)
            {
                FLastException = e.Message;
                return -1;
            }
        }

        /// <summary>
        /// Origin is cast directly to SeekOrigin, so 0, 1 and 2 mean Begin, Current and End. The
        /// result is cut to int, so positions above 2 GB do not fit.
        /// </summary>
        public int Seek(int Offset, int Origin)
        {
            return (int)myStream.Seek(Offset, (System.IO.SeekOrigin)Origin);
        }

        public int GetSize()
        {
            // Throws for a stream that cannot report its length. Sizes above int range do not fit.
            return (int)myStream.Length;
        }

        public string GetExceptionText()
        {
            return FLastException;
        }

        public int GetHGlobal()
        {
            return 0;
        }
    }// class Stream2WPStreams

    // Helper class to make conversion from image to byte array possible
    public class Image2Picture : IWPPicture
    {
        /// <summary>
        /// Wraps an image for the native editor, giving its format code, its encoded bytes and its
        /// dimensions.
        /// </summary>
        protected System.Drawing.Image myImage;
        protected System.IO.MemoryStream myStream;

        public Image2Picture(System.Drawing.Image image)
        {
            myImage = image;
        }

        // return the Image type or -1 if type not supported
        public int GetDataType()
        {
            // Only the image's original RawFormat is checked. An image built in memory reports
            // MemoryBmp and gets code 9.
            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                return 1;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
                return 4;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                return 10;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                return 3;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                return 6;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                return 5;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
                return 9;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
                return 2;

            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                return 11;

            return -1;
        }

        // return the needed buffer size. During that process, the data is converted
        // to a memory stream
        public int GetDataLen()
        {
            // Creates a new memory stream each time it is called. GetData copies from the most
            // recent one, so this must run before GetData.
            myStream = new System.IO.MemoryStream();

            // The image is encoded in its own RawFormat. An in-memory bitmap has no encoder of its
            // own and is encoded as Bmp. For any other format that has no encoder, Save throws,
            // and this method does not catch it.
            if (myImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
                myImage.Save(myStream, System.Drawing.Imaging.ImageFormat.Bmp);
            else
                myImage.Save(myStream,myImage.RawFormat);

            return (int)myStream.Length;
        }

        // In that case, it's best the handle Buffer locally 
        public void GetData([In] System.IntPtr Buffer, [In] int BufferSize)
        {
            // Does nothing if GetDataLen was not called first. The copy is cut to the encoded
            // length, so a larger buffer is only partly filled.
            if (myStream!=null)
            {
                if (BufferSize > myStream.Length) BufferSize = (int)myStream.Length;
                byte[] mydata = myStream.ToArray();

                Marshal.Copy(mydata, 0, Buffer, BufferSize);
            }
        }

        /// <summary>
        /// Always returns false, so the caller never gets the image written into a stream.
        /// </summary>
        public bool DataSaveStream([In] System.IntPtr Stream)
        {
            return false;
        }

        public int ScanlineWidth()
        {
            // PhysicalDimension is in pixels for bitmaps but in 0.01 mm units for metafiles, so
            // the meaning of these values depends on the format.
            return (int)myImage.PhysicalDimension.Width;
        }

        public int ScanlineCount()
        {
            return (int)myImage.PhysicalDimension.Height;
        }

        public int HorizontalResolution()
        {
            return (int)myImage.HorizontalResolution;
        }
        
        public int VerticalResolution()
        {
            return (int)myImage.VerticalResolution;
        }

        public int PixelFormat()
        {
            // The raw System.Drawing PixelFormat value is passed through unchanged.
            return (int)myImage.PixelFormat;
        }
    }// class Image2Picture
}
