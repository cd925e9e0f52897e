/*
 * Declares the managed face of a COM type library: one dispatch-only event interface with three
 * callbacks, delegate types that mirror those callbacks, seven creatable COM classes whose methods
 * have no managed bodies, and a set of integer status, type and reason enums. A call on one of the
 * classes is handed by the runtime's interop layer to the COM object registered under that class's
 * Guid, and is picked out there by its DispId. Five of the classes are collections that add,
 * remove and enumerate items, with the COM enumerator bridged to IEnumerator by a custom
 * marshaler. The classes declare no fields, so their state is held by the COM objects.
 */
namespace SKYPE4COMLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Because the interface is dispatch-only, callbacks arrive through IDispatch::Invoke and are
    /// matched by DispId, not by method order or name. The ids 1, 2 and 3 must match what the COM
    /// side raises, or the event reaches the wrong method or none at all.
    /// </summary>
    [ComImport, Guid("497ABB45-20AE-49D1-A39D-CBE84A31B20C"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ICallChannelManagerEvents
    {
        /// <summary>
        /// DispId 1. It receives the manager together with a channel collection, so one handler can
        /// tell which manager reported the change when several exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void Channels([In, MarshalAs(UnmanagedType.Interface)] CallChannelManager pManager, [In, MarshalAs(UnmanagedType.Interface)] CallChannelCollection pChannels);
        /// <summary>
        /// DispId 2. It passes manager, channel and message together, so a handler needs no lookup
        /// to learn which channel a message came in on.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Message([In, MarshalAs(UnmanagedType.Interface)] CallChannelManager pManager, [In, MarshalAs(UnmanagedType.Interface)] CallChannel pChannel, [In, MarshalAs(UnmanagedType.Interface)] CallChannelMessage pMessage);
        /// <summary>
        /// DispId 3 has no arguments; a handler learns only that the event fired and must hold any
        /// manager reference itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Created();
    }

    /// <summary>
    /// Its parameter list repeats Channels on the event interface exactly; the two must change
    /// together. ComVisible(false) keeps the delegate out of what COM sees.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICallChannelManagerEvents_ChannelsEventHandler([In, MarshalAs(UnmanagedType.Interface)] CallChannelManager pManager, [In, MarshalAs(UnmanagedType.Interface)] CallChannelCollection pChannels);

    /// <summary>
    /// Matches the argument-free Created callback, DispId 3.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICallChannelManagerEvents_CreatedEventHandler();

    /// <summary>
    /// Same three interface-marshalled arguments, in the same order, as Message on the event
    /// interface.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICallChannelManagerEvents_MessageEventHandler([In, MarshalAs(UnmanagedType.Interface)] CallChannelManager pManager, [In, MarshalAs(UnmanagedType.Interface)] CallChannel pChannel, [In, MarshalAs(UnmanagedType.Interface)] CallChannelMessage pMessage);

    /// <summary>
    /// Creatable COM class: constructing it with new makes the runtime create the COM object under
    /// this Guid. ClassInterface None means COM reaches it only through the interfaces it lists.
    /// IEnumerable lets foreach walk the chunks through GetEnumerator below.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("CC461FC3-C9BE-41FB-8E47-E0115CBC01CC"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SmsChunkCollectionClass : ISmsChunkCollection, SmsChunkCollection, IEnumerable
    {
        /// <summary>
        /// Extern with MethodImplOptions.InternalCall and runtime code type: the method has no
        /// managed body, and the interop layer forwards the call to the COM object under DispId 2.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] SmsChunk pItem);

        /// <summary>
        /// The index is passed to the COM object unchanged; its range and base, and what happens
        /// when it is out of range, are decided there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Remove([In] int Index);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();

        /// <summary>
        /// DispId -4 is the standard COM id for the new-enumerator member. The custom marshaler
        /// turns the returned IEnumVARIANT into a .NET IEnumerator and is loaded by the
        /// assembly-qualified type name given here, so that string must stay resolvable.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// SMS message object with two actions, Send and Delete, both forwarded to COM by DispId.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComImport, Guid("F278D870-7AF7-4957-96EE-E6AC72D0B109"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SmsMessageClass : ISmsMessage, SmsMessage
    {
        /// <summary>
        /// DispId 15; results and failures come from the COM object, as the method returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        public virtual extern void Send();

        /// <summary>
        /// 0x10 is 16, so Send and Delete carry adjacent ids.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        public virtual extern void Delete();
    }

    /// <summary>
    /// Same shape as the chunk collection: Add, Remove and RemoveAll at DispIds 2, 3 and 4, plus
    /// enumeration at -4, here over SmsMessage items.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("1BCA4635-F1FC-44C8-B829-48229AEB32E3")]
    public class SmsMessageCollectionClass : ISmsMessageCollection, SmsMessageCollection, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] SmsMessage pItem);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Remove([In] int Index);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();

        /// <summary>
        /// The COM enumerator is wrapped by the same custom marshaler as in the other collections.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Collection of SmsTarget items using the same DispId layout of 2, 3, 4 and -4.
    /// </summary>
    [Guid("6AC51E9C-7947-4B46-A978-0AD601C4EFC9"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public class SmsTargetCollectionClass : ISmsTargetCollection, SmsTargetCollection, IEnumerable
    {
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] SmsTarget pItem);

        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Remove([In] int Index);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();

        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Collection of Voicemail items; its members and DispIds match the other collection classes.
    /// </summary>
    [ComImport, Guid("A7DF2611-D752-4C9F-A90A-B56F18485EE9"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class VoicemailCollectionClass : IVoicemailCollection, VoicemailCollection, IEnumerable
    {
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] Voicemail pItem);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Remove([In] int Index);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();

        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Voicemail object whose ten actions use consecutive DispIds from 10 to 0x13, that is 10
    /// through 19. Each call goes to the COM object, and the method itself holds no state.
    /// </summary>
    [Guid("DD0E8ED5-1494-4B87-A35C-39F6ED4B1153"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ClassInterface(ClassInterfaceType.None)]
    public class VoicemailClass : IVoicemail, Voicemail
    {
        /// <summary>
        /// DispId 10, the first in the consecutive run.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        public virtual extern void Open();

        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void StartPlayback();

        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void StopPlayback();

        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Upload();

        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Download();

        [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void StartRecording();

        /// <summary>
        /// 0x10 is 16. StartRecording at 15 and StopRecording at 16 sit next to each other.
        /// </summary>
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void StopRecording();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x11)]
        public virtual extern void Delete();

        /// <summary>
        /// DispId 0x12, that is 18. It is a separate entry point from StartPlayback at 11.
        /// </summary>
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void StartPlaybackInCall();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        public virtual extern void SetUnplayed();
    }

    /// <summary>
    /// Collection of User items. Its Add parameter is named pUser instead of pItem, but the DispId
    /// layout of 2, 3, 4 and -4 matches the other collections.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("7B030003-037D-490D-9169-A4F391B3D831")]
    public class UserCollectionClass : IUserCollection, UserCollection, IEnumerable
    {
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] User pUser);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Remove([In] int Index);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();

        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// FHidden marks the enum as hidden in the type library. Every non-zero value is a single bit
    /// (1, 2, 4, 8), so voice plus messaging is 1 | 2 = 3. The type has no Flags attribute, so
    /// ToString on 3 prints "3", not member names.
    /// </summary>
    [Guid("775C273F-6B14-4AA5-B33C-83127F41BA2E"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public enum TApiSecurityContext
    {
        /// <summary>
        /// Zero is the unknown value here, where most enums in this file use -1.
        /// </summary>
        apiContextUnknown = 0,
        apiContextVoice = 1,
        apiContextMessaging = 2,
        apiContextAccount = 4,
        apiContextContacts = 8
    }

    /// <summary>
    /// Like most enums in this file, it reserves -1 for unknown and numbers the known states from
    /// 0. C# does not check enum values on conversion, so an int not listed here still converts,
    /// and code that switches on it needs a default branch.
    /// </summary>
    [Guid("74A50AB8-1E6F-4246-8933-08E4FBBCF4E5")]
    public enum TAttachmentStatus
    {
        /// <summary>
        /// Success is 0 and unknown is -1, so a test such as value &gt; 0 would count every
        /// non-success state but leave out unknown.
        /// </summary>
        apiAttachUnknown = -1,
        apiAttachSuccess = 0,
        apiAttachPendingAuthorization = 1,
        apiAttachRefused = 2,
        apiAttachNotAvailable = 3,
        apiAttachAvailable = 4
    }

    [Guid("5E758C58-F940-476C-B737-8D823737FEBA")]
    public enum TBuddyStatus
    {
        budUnknown = -1,
        budNeverBeenFriend = 0,
        budDeletedFriend = 1,
        budPendingAuthorization = 2,
        budFriend = 3
    }

    /// <summary>
    /// Only two known channel kinds, at 0 and 1, with -1 for unknown.
    /// </summary>
    [Guid("46FF6EA6-E4B4-4E0A-B079-2E616F633396")]
    public enum TCallChannelType
    {
        cctUnknown = -1,
        cctDatagram = 0,
        cctReliable = 1
    }

    /// <summary>
    /// Zero is a miscellaneous error, not "no failure", so a zero result still reports a failure.
    /// </summary>
    [Guid("DCE03024-D231-45D4-AB69-D22C9E2954BA")]
    public enum TCallFailureReason
    {
        cfrUnknown = -1,
        cfrMiscError = 0,
        cfrUserDoesNotExist = 1,
        cfrUserIsOffline = 2,
        cfrNoProxyFound = 3,
        cfrSessionTerminated = 4,
        cfrNoCommonCodec = 5,
        cfrSoundIOError = 6,
        cfrRemoteDeviceError = 7,
        cfrBlockedByRecipient = 8,
        cfrRecipientNotFriend = 9,
        cfrNotAuthorizedByRecipient = 10,
        cfrSoundRecordingError = 11
    }

    /// <summary>
    /// No explicit values are given, so the members take 0 to 3 in declaration order: chsAllCalls
    /// is 0 and chsOutgoingCalls is 3. Reordering the members would change the numbers sent to COM.
    /// </summary>
    [Guid("AA127663-5272-473D-B14C-1A8BC3FB66C6")]
    public enum TCallHistory
    {
        /// <summary>
        /// There is no unknown member here; 0 selects all calls.
        /// </summary>
        chsAllCalls,
        chsMissedCalls,
        chsIncomingCalls,
        chsOutgoingCalls
    }

    [Guid("8B0D63F5-57EC-4305-8F0D-517B6E85BAD2")]
    public enum TCallIoDeviceType
    {
        callIoDeviceTypeUnknown = -1,
        callIoDeviceTypeSoundcard = 0,
        callIoDeviceTypePort = 1,
        callIoDeviceTypeFile = 2
    }

    /// <summary>
    /// Call states run from -1 up to 20 with no gaps. The mix of decimal and hex does not change
    /// the numbers.
    /// </summary>
    [Guid("47E3ACA4-04BD-4A4B-AB17-7EBF9FD7F5DE")]
    public enum TCallStatus
    {
        clsUnknown = -1,
        clsUnplaced = 0,
        clsRouting = 1,
        clsEarlyMedia = 2,
        clsFailed = 3,
        clsRinging = 4,
        clsInProgress = 5,
        clsOnHold = 6,
        clsFinished = 7,
        clsMissed = 8,
        clsRefused = 9,
        clsBusy = 10,
        clsCancelled = 11,
        clsLocalHold = 12,
        clsRemoteHold = 13,
        clsVoicemailBufferingGreeting = 14,
        clsVoicemailPlayingGreeting = 15,
        /// <summary>
        /// 0x10 to 0x13 are 16 to 19, which continue from 15 above and lead to 20 below.
        /// </summary>
        clsVoicemailRecording = 0x10,
        clsVoicemailUploading = 0x11,
        clsVoicemailSent = 0x12,
        clsVoicemailCancelled = 0x13,
        clsVoicemailFailed = 20
    }

    [Guid("38667A7C-DF57-4C1D-AC65-F7FC87B0E000")]
    public enum TCallType
    {
        cltUnknown = -1,
        cltIncomingPSTN = 0,
        cltOutgoingPSTN = 1,
        cltIncomingP2P = 2,
        cltOutgoingP2P = 3
    }

    [Guid("944F55CF-F7AC-4955-8368-B89027EBC75C")]
    public enum TCallVideoSendStatus
    {
        vssUnknown = -1,
        vssNotAvailable = 0,
        vssAvailable = 1,
        vssStarting = 2,
        vssRejected = 3,
        vssRunning = 4,
        vssStopping = 5,
        vssPaused = 6
    }

    /// <summary>
    /// The values add up like bits: send is 1, receive is 2, and both is 3, which equals 1 | 2. No
    /// Flags attribute is present, though.
    /// </summary>
    [Guid("169E6E65-20F4-47AD-8329-02425CD53769")]
    public enum TCallVideoStatus
    {
        cvsUnknown = -1,
        cvsNone = 0,
        cvsSendEnabled = 1,
        cvsReceiveEnabled = 2,
        /// <summary>
        /// Equals cvsSendEnabled | cvsReceiveEnabled, so a bit test for send or receive is also
        /// true for this value.
        /// </summary>
        cvsBothEnabled = 3
    }

    [Guid("FCDEF5B9-BAE9-4213-815F-0F68C7A8F03E")]
    public enum TChatLeaveReason
    {
        leaUnknown = -1,
        leaUserNotFound = 0,
        leaUserIncapable = 1,
        leaAdderNotFriend = 2,
        leaAddedNotAuthorized = 3,
        leaAddDeclined = 4,
        leaUnsubscribe = 5
    }

    [Guid("6CF9ED72-45D0-479E-936A-EB34B748661E")]
    public enum TChatMessageStatus
    {
        cmsUnknown = -1,
        cmsSending = 0,
        cmsSent = 1,
        cmsReceived = 2,
        cmsRead = 3
    }

    [Guid("28B277BA-2D86-467D-BB47-A805A15585C1")]
    public enum TChatMessageType
    {
        cmeUnknown = -1,
        cmeCreatedChatWith = 0,
        cmeSawMembers = 1,
        cmeAddedMembers = 2,
        cmeSetTopic = 3,
        cmeSaid = 4,
        cmeLeft = 5,
        cmeEmoted = 6
    }

    /// <summary>
    /// Some member names begin with the same chs prefix as TCallHistory, so call sites should
    /// qualify them with the enum name.
    /// </summary>
    [Guid("D90B58CC-53AA-4A8C-8774-4B48BF307D9B")]
    public enum TChatStatus
    {
        chsUnknown = -1,
        chsLegacyDialog = 0,
        chsDialog = 1,
        chsMultiNeedAccept = 2,
        chsMultiSubscribed = 3,
        chsUnsubscribed = 4
    }

    [Guid("69658FFD-F587-4946-A4EC-7C0709EA9F44")]
    public enum TConnectionStatus
    {
        conUnknown = -1,
        conOffline = 0,
        conConnecting = 1,
        conPausing = 2,
        conOnline = 3
    }

    [Guid("4015AAE2-C9AD-40E6-A06C-A1609840CCDD")]
    public enum TGroupType
    {
        grpUnknown = -1,
        grpCustomGroup = 0,
        grpAllUsers = 1,
        grpAllFriends = 2,
        grpSkypeFriends = 3,
        grpSkypeOutFriends = 4,
        grpOnlineFriends = 5,
        grpPendingAuthorizationFriends = 6,
        grpRecentlyContactedUsers = 7,
        grpUsersWaitingMyAuthorization = 8,
        grpUsersAuthorizedByMe = 9,
        grpUsersBlockedByMe = 10,
        grpUngroupedFriends = 11,
        grpSharedGroup = 12,
        grpProposedSharedGroup = 13
    }

    /// <summary>
    /// The member names look like those of TUserStatus, but the numbers differ from 5 upward, so
    /// casting the int from one enum to the other changes the meaning.
    /// </summary>
    [Guid("93F10C8A-D3E5-4E62-9315-1A5D21C9DBC3")]
    public enum TOnlineStatus
    {
        olsUnknown = -1,
        olsOffline = 0,
        olsOnline = 1,
        olsAway = 2,
        olsNotAvailable = 3,
        olsDoNotDisturb = 4,
        /// <summary>
        /// Value 5 here is olsSkypeOut, while 5 in TUserStatus is cusInvisible.
        /// </summary>
        olsSkypeOut = 5,
        olsSkypeMe = 6
    }

    [Guid("000D0FD6-DC80-4CB1-A5AF-1A748DF8159E")]
    public enum TPluginContactType
    {
        pluginContactTypeUnknown = -1,
        pluginContactTypeAll = 0,
        pluginContactTypeSkype = 1,
        pluginContactTypeSkypeOut = 2
    }

    [Guid("ED06559A-B942-49F5-AE48-DBD6BEF807B9")]
    public enum TPluginContext
    {
        pluginContextUnknown = -1,
        pluginContextChat = 0,
        pluginContextCall = 1,
        pluginContextContact = 2,
        pluginContextMyself = 3,
        pluginContextTools = 4
    }

    [Guid("FE7E480A-5B32-432E-9711-E8E9C10C6BF9")]
    public enum TSmsFailureReason
    {
        smsFailureReasonUnknown = -1,
        smsFailureReasonMiscError = 0,
        smsFailureReasonServerConnectFailed = 1,
        smsFailureReasonNoSmsCapability = 2,
        smsFailureReasonInsufficientFunds = 3,
        smsFailureReasonInvalidConfirmationCode = 4,
        smsFailureReasonUserBlocked = 5,
        smsFailureReasonIPBlocked = 6,
        smsFailureReasonNodeBlocked = 7
    }

    [Guid("531F8BE0-6AB6-4521-A998-6C87BB9E5D5C")]
    public enum TSmsMessageStatus
    {
        smsMessageStatusUnknown = -1,
        smsMessageStatusReceived = 0,
        smsMessageStatusRead = 1,
        smsMessageStatusComposing = 2,
        smsMessageStatusSendingToServer = 3,
        smsMessageStatusSentToServer = 4,
        smsMessageStatusDelivered = 5,
        smsMessageStatusSomeTargetsFailed = 6,
        smsMessageStatusFailed = 7
    }

    [Guid("48A2B076-BA6A-433B-8065-314987C89CC1")]
    public enum TSmsMessageType
    {
        smsMessageTypeUnknown = -1,
        smsMessageTypeIncoming = 0,
        smsMessageTypeOutgoing = 1,
        smsMessageTypeCCRequest = 2,
        smsMessageTypeCCSubmit = 3
    }

    [Guid("34F2A71C-D453-4199-AB29-5B6E17B3FB5E")]
    public enum TSmsTargetStatus
    {
        smsTargetStatusUnknown = -1,
        smsTargetStatusUndefined = 0,
        smsTargetStatusAnalyzing = 1,
        smsTargetStatusAcceptable = 2,
        smsTargetStatusNotRoutable = 3,
        smsTargetStatusDeliveryPending = 4,
        smsTargetStatusDeliverySuccessful = 5,
        smsTargetStatusDeliveryFailed = 6
    }

    [Guid("F2E9781B-286D-42C7-8FA3-7DE5C52F286B")]
    public enum TUserSex
    {
        usexUnknown = -1,
        usexMale = 0,
        usexFemale = 1
    }

    /// <summary>
    /// Keeps the TOnlineStatus order up to 4, then adds cusInvisible at 5 and cusLoggedOut at 6,
    /// which moves cusSkypeMe to 7 where olsSkypeMe is 6.
    /// </summary>
    [Guid("FBAB58DC-9C60-4EE6-9826-26EE2335DD0A")]
    public enum TUserStatus
    {
        cusUnknown = -1,
        cusOffline = 0,
        cusOnline = 1,
        cusAway = 2,
        cusNotAvailable = 3,
        cusDoNotDisturb = 4,
        cusInvisible = 5,
        cusLoggedOut = 6,
        cusSkypeMe = 7
    }

    /// <summary>
    /// Unlike the call and SMS failure enums, 0 here means no error and 1 is the miscellaneous
    /// error. A shared check that treats 0 as failure would misread this type.
    /// </summary>
    [Guid("977E2F50-2361-4E81-B9F3-2303B8C8BB49")]
    public enum TVoicemailFailureReason
    {
        vmrUnknown = -1,
        /// <summary>
        /// The only reason enum in this file whose zero value means success.
        /// </summary>
        vmrNoError = 0,
        vmrMiscError = 1,
        vmrConnectError = 2,
        vmrNoPrivilege = 3,
        vmrNoVoicemail = 4,
        vmrFileReadError = 5,
        vmrFileWriteError = 6,
        vmrRecordingError = 7,
        vmrPlaybackError = 8
    }

    /// <summary>
    /// Voicemail states from -1 to 12 with no gaps. The order follows download, playback,
    /// recording, upload and deletion, with vmsFailed last at 12.
    /// </summary>
    [Guid("F9810AFA-DBC3-4327-9876-E94A47E7CED5")]
    public enum TVoicemailStatus
    {
        vmsUnknown = -1,
        vmsNotDownloaded = 0,
        vmsDownloading = 1,
        vmsUnplayed = 2,
        vmsBuffering = 3,
        vmsPlaying = 4,
        vmsPlayed = 5,
        vmsBlank = 6,
        vmsRecording = 7,
        vmsRecorded = 8,
        vmsUploading = 9,
        vmsUploaded = 10,
        vmsDeleting = 11,
        vmsFailed = 12
    }

    /// <summary>
    /// Greetings and messages share one type. Values 1 and 2 are the default and custom greetings,
    /// and 0 and 3 are incoming and outgoing.
    /// </summary>
    [Guid("7771BE16-D5F0-4368-8A88-643B5B519A43")]
    public enum TVoicemailType
    {
        vmtUnknown = -1,
        vmtIncoming = 0,
        vmtDefaultGreeting = 1,
        vmtCustomGreeting = 2,
        vmtOutgoing = 3
    }
}
