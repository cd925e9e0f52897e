/*
 * Defines int-backed enums for auto-zoom modes, the option groups and tri-state values passed to
 * SetBProp, and the kinds and page ranges used to find or add data blocks.
 */
using System.Windows.Forms;

namespace FenleLor{
	public enum AutoZoom : int { 
		wpAutoZoomOff = 0,
		wpAutoZoomWidth = 1,
		wpAutoZoomFullPage = 2,
		wpAutoZoomAdjustColumnCount = 3,
		wpAutoZoomAsManyAsPossibleInRow = 4,
	}
	public enum BPropSel : int { 
		wpVarBOptions = 0,
		wpEditOptions = 1,
		wpEditOptionsEx = 2,
		wpProtectProp = 3,
		wpClickableCodes = 4,
		wpWriteObjectMode = 5,
		wpViewOptions = 6,
		wpViewOptionsEx = 7,
		wpFormatOptions = 8,
		wpFormatOptionsEx = 9,
		wpAcceptFilesOptions = 10,
		wpPrintOptions = 11,
		wpClipboardOptions = 12,
	}
	/// <summary>
	/// IWPMemo.SetBProp casts these to int, so the engine receives -1 for off, 0 for read and 1 for
	/// on.
	/// </summary>
	public enum BPropVal : int { 
		off = -1,
		read = 0,
		on = 1,
	}
	public enum DataBlockKind : int { 
		wpIsBody = 0,
		wpIsHeader = 1,
		wpIsFooter = 2,
		wpIsFootnote = 3,
		wpIsLoadedBody = 4,
		wpIsDeleted = 5,
		wpIsOwnerSelected = 6,
	}
	public enum DataBlockRange : int { 
		wpraOnAllPages = 0,
		wpraOnOddPages = 1,
		wpraOnEvenPages = 2,
		wpraOnFirstPage = 3,
		wpraOnLastPage = 4,
		wpraNotOnFirstAndLastPages = 5,
		wpraNotOnLastPage = 6,
		wpraNamed = 7,
		wpraIgnored = 8,
		wpraNotOnFirstPage = 9,
	}
}
