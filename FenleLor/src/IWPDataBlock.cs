/*
 * Declares a dual COM interface for a data block that can be cleared, deleted, filled by assigning
 * Text or by appending paragraphs, and queried for its current paragraph and that paragraph's
 * attributes. Kind, Range, Name, SectionID, Readonly and WorkOnText are read-write settings.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleLor {
	/// <summary>
	/// The interface carries FDual and no InterfaceType attribute, so the runtime treats it as
	/// dual. Its vtable slots therefore follow the member order below, and inserting or moving a
	/// member shifts every later slot out of line with the component.
	/// </summary>
	[ComImport, Guid("5B3F57A7-111F-4BC3-96CF-87B28F799D58"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IWPDataBlock {
		[MethodImpl(MethodImplOptions.InternalCall), DispId(201)]
		void Clear();
		[DispId(202)]
		bool Readonly { [MethodImpl(MethodImplOptions.InternalCall), DispId(202)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(202)] [param: In] set; }
		[DispId(203)]
		DataBlockKind Kind { [MethodImpl(MethodImplOptions.InternalCall), DispId(203)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(203)] [param: In] set; }
		[DispId(204)]
		DataBlockRange Range { [MethodImpl(MethodImplOptions.InternalCall), DispId(204)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(204)] [param: In] set; }
		[DispId(205)]
		string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(205)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(205)] [param: In][param: MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(206)]
		int SectionID { [MethodImpl(MethodImplOptions.InternalCall), DispId(206)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(206)] [param: In] set; }
		[DispId(207)]
		bool WorkOnText { [MethodImpl(MethodImplOptions.InternalCall), DispId(207)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(207)] [param: In] set; }
		/// <summary>
		/// Text has only a setter, so content can be written through it but never read back.
		/// </summary>
		[DispId(208)]
		string Text { [MethodImpl(MethodImplOptions.InternalCall), DispId(208)] [param: In][param: MarshalAs(UnmanagedType.BStr)] set; }
		[MethodImpl(MethodImplOptions.InternalCall), DispId(209)]
		void Delete();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(210)]
		IWPParInterface AppendParagraph();
		/// <summary>
		/// IsEmpty, ID, CurrPar and CurrParAttr expose getters only.
		/// </summary>
		[DispId(211)]
		bool IsEmpty { [MethodImpl(MethodImplOptions.InternalCall), DispId(211)] get; }
		[DispId(212)]
		int ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(212)] get; }
		IWPParInterface CurrPar { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(213)] get; }
		[DispId(214)]
		IWPAttrInterface CurrParAttr { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(214)] get; }
		/// <summary>
		/// GetParPtrFirst and GetParPtrLast return plain ints rather than paragraph interfaces,
		/// unlike AppendParagraph and CurrPar.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(215)]
		int GetParPtrFirst();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(216)]
		int GetParPtrLast();
		/// <summary>
		/// Returns a bool from the component rather than a paragraph interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(217)]
		bool SelectFirstPar();
	}
}
