using System;
using System.IO;
using System.Web;

namespace Lanlero.Common.IO
{
	/// <summary>
	/// Utility class for copying binary stream data
	/// </summary>
	public class StreamCopier
	{
		/// <summary>
		/// Initializes a new instance of the StreamCopier class.
		/// </summary>
		public StreamCopier()
		{
		}

		/// <summary>
		/// Copy all data from one stream to another.
		/// </summary>
		/// <param name="objSourceStream">Source data to copy from.</param>
		/// <param name="objDestinationStream">Destination stream to copy to.</param>
		public void CopyStreamData(Stream objSourceStream, Stream objDestinationStream)
		{
			Internal_CopyStreamData(objSourceStream, objDestinationStream, null);
		}

		/// <summary>
		/// Copy all data from one stream to an HTTP response.
		/// </summary>
		/// <param name="objSourceStream">Source data to copy from.</param>
		/// <param name="objHttpResponse">Destination HTTP request to send to.</param>
		public void CopyStreamDataToHttpResponse(Stream objSourceStream, HttpResponse objHttpResponse)
		{
			Internal_CopyStreamData(objSourceStream, objHttpResponse.OutputStream, objHttpResponse);
		}

		/// <summary>
		/// Copy all data from one stream to another, optionally letting
		/// us know in the event the end user is no longer connected.
		/// </summary>
		/// <param name="objSourceStream">Source data to copy from.</param>
		/// <param name="objDestinationStream">Destination stream to copy to.</param>
		/// <param name="objHttpResponse">Destination HTTP request to send to.</param>
		protected void Internal_CopyStreamData(Stream objSourceStream, Stream objDestinationStream, HttpResponse objHttpResponse)
		{
			byte[] baByteBuffer = new byte[CopyBufferSize];
			// Reads continue until Read returns 0, which marks the end of the source stream; short
			// reads are handled.
			int sCount = objSourceStream.Read(baByteBuffer, 0, CopyBufferSize);
			while (sCount != 0)
			{
				objDestinationStream.Write(baByteBuffer, 0, sCount);

				if (objHttpResponse != null)
				{
					// For HTTP output, each chunk is flushed so that a client disconnect is
					// noticed mid-copy and ends the copy early.
					objDestinationStream.Flush();
					objHttpResponse.Flush();

					if (!objHttpResponse.IsClientConnected)
						throw new Exception("StreamCopier.Internal_CopyStreamData - HTTP Client Disconnected");
				}

				sCount = objSourceStream.Read(baByteBuffer, 0, CopyBufferSize);
			}
		}

		/// <summary>
		/// Size of buffer to use when copying. Defaults to 10000.
		/// </summary>
		private int CopyBufferSize = 10000;
	}
}
