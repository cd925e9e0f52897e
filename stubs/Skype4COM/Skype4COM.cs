// Stand-in for the Skype client's COM type library (Skype4COM): the 26 interfaces that the
// interop in SKYPE4COMLib names and does not hold, with only the members its coclasses
// implement. The Skype host is not here, so nothing ever creates these objects.
namespace SKYPE4COMLib
{
    using System.Collections;
    using System.Runtime.InteropServices;

    public interface CallChannel { }
    public interface CallChannelCollection { }
    public interface CallChannelMessage { }
    public interface CallChannelManager { }
    public interface User { }
    public interface UserCollection { }
    public interface Participant { }
    public interface SmsChunk { }
    public interface SmsTarget { }
    public interface SmsTargetCollection { }
    public interface Voicemail { }
    public interface VoicemailCollection { }

    public interface ISmsMessage
    {
        [DispId(15)]
        void Send();

        [DispId(0x10)]
        void Delete();
    }

    public interface SmsMessage : ISmsMessage { }

    public interface ISmsMessageCollection : IEnumerable
    {
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] SmsMessage pItem);

        [DispId(3)]
        void Remove([In] int Index);

        [DispId(4)]
        void RemoveAll();
    }

    public interface SmsMessageCollection : ISmsMessageCollection { }

    public interface ISmsChunkCollection : IEnumerable
    {
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] SmsChunk pItem);

        [DispId(3)]
        void Remove([In] int Index);

        [DispId(4)]
        void RemoveAll();
    }

    public interface SmsChunkCollection : ISmsChunkCollection { }

    public interface IParticipantCollection : IEnumerable
    {
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] Participant pParticipant);

        [DispId(3)]
        void Remove([In] int Index);

        [DispId(4)]
        void RemoveAll();
    }

    public interface ParticipantCollection : IParticipantCollection { }

    public interface IPluginEvent
    {
        [DispId(2)]
        void Delete();
    }

    public interface PluginEvent : IPluginEvent { }

    public interface IPluginMenuItem
    {
        [DispId(5)]
        void Delete();
    }

    public interface PluginMenuItem : IPluginMenuItem { }

    /// <summary>
    /// The two indexed properties that SettingsClass declares, as their get_/set_ methods.
    /// </summary>
    public interface ISettings
    {
        [DispId(6)]
        bool get_RingToneStatus([In, Optional, DefaultParameterValue("1"), MarshalAs(UnmanagedType.BStr)] string Id);

        [DispId(7)]
        void set_RingTone([In, Optional, DefaultParameterValue("1"), MarshalAs(UnmanagedType.BStr)] string Id, [In, MarshalAs(UnmanagedType.BStr)] string p1);
    }

    public interface Settings : ISettings { }
}
