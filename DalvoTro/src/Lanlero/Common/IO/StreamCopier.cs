/*
 * Copies one stream into another in 10,000-byte chunks, starting at the source's current position.
 */
using System;
using System.IO;

namespace Lanlero.Common.IO
{
	internal class StreamCopier
	{
		private int CopyBufferSize = 0x2710;

		public void CopyStreamData(Stream objSourceStream, Stream objDestinationStream)
		{
			Internal_CopyStreamData(objSourceStream, objDestinationStream);
		}

		protected void Internal_CopyStreamData(Stream objSourceStream, Stream objDestinationStream)
		{
			Byte[] bBuffer = new Byte[CopyBufferSize];
			// Reads until Read returns 0, the end of the source; short reads are written as they
			// are.
			int iBytesRead = objSourceStream.Read(bBuffer, 0, CopyBufferSize);
		  
			while (iBytesRead != 0) 
			{
				objDestinationStream.Write(bBuffer, 0, iBytesRead);
				iBytesRead = objSourceStream.Read(bBuffer, 0, CopyBufferSize);
			}
		}
	}
}
