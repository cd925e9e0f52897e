/*
 * Declares for .NET a COM dual interface for acting on one voicemail: open it, play it locally or
 * in a call, record it, upload, download, delete, or mark it unplayed. Each method is a
 * parameterless call forwarded to the COM object.
 */
namespace SKYPE4COMLib {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Microsoft.Win32;

    [Guid("120B425E-6313-4924-B5A9-3E9F2E444A00")]
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVoicemail {
        [DispId(10)]
        void Open();

        [DispId(11)]
        void StartPlayback();

        [DispId(12)]
        void StopPlayback();

        [DispId(13)]
        void Upload();

        [DispId(14)]
        void Download();

        [DispId(15)]
        void StartRecording();

        /// <summary>
        /// The DispIds keep counting in hex here: 0x10 to 0x13 are 16 to 19, following 15 above.
        /// </summary>
        [DispId(0x10)]
        void StopRecording();

        [DispId(0x11)]
        void Delete();

        [DispId(0x12)]
        void StartPlaybackInCall();

        [DispId(0x13)]
        void SetUnplayed();
    }
}
