/*
 * Declares numeric codes and contains no methods or state: attribute ids (WPAT), character style
 * bits and their bit positions (WPSTY, WPWRT), numbering and underline modes, error numbers and
 * list ids. Each code's meaning lies entirely in its number, so changing a value changes what
 * every stored or exchanged code means. WPErrNr and getlistID take implicit values from their
 * position, counting from zero, so for them the order of members matters as much as explicit
 * values do elsewhere.
 */
using System;

namespace FenleLor
{
    /// <summary>
    /// Members are listed out of numeric order, so only the explicit numbers fix each id. Values
    /// fill the ranges 1-16, 17-30, 31-49, 50-94, 102-123, 128-162 and 168-182. No member is 0, so
    /// default(WPAT) has no name, and neither does an unlisted number such as 95 cast to WPAT.
    /// </summary>
    public enum WPAT
    {
		Boy_ZIndex = 113,		
		Box_XPos = 111,		
		Box_YPos = 112,		
		BoxWidth = 104,
		BoxWidth_PC = 119,
		BoxHeight = 105,
		BoxMinWidth = 106,		
		BoxMinHeight = 107,		
		BoxMaxWidth = 108,		
		BoxMaxHeight = 109,		
		BoxOverflow = 110,
		Box_HPositionMode = 102,		
		Box_VPositionMode = 103,		
		Box_TextDistanceX = 114,		
		Box_TextDistanceY = 115,		
		Box_TextFlow = 117,		
		Box_Align = 118,		
		Box_NoWrapMode = 116,
		BoxMarginLeft = 120,		
		BoxMarginRight = 121,		

		Visibility = 123,		
		Display = 122,		
        BGColor = 50,
        FGColor = 51,
        ShadingValue = 52,    
        ShadingType = 53,     
        BGBitMap = 54,
        BGBitMapMode = 55,
        AParRes1 = 56,      
        AParRes2 = 57,     
        AParRes3 = 58,      
        AParRes4 =  59,       
        BorderTypeL = 60,      
        BorderTypeT  = 61,     
        BorderTypeR  = 62,     
        BorderTypeB   = 63,    
        BorderTypeDiaTLBR  = 64,      
        BorderTypeDiaTRBL  = 65,    
        BorderWidthL  = 66,     
        BorderWidthT   = 67,    
        BorderWidthR   = 68,    
        BorderWidthB   = 69,      
        BorderWidthDiaTLBR  = 70,  
        BorderWidthDiaTRBL   = 71,     
        BorderColorL   = 72,     
        BorderColorT  = 73,      
        BorderColorR   = 74,     
        BorderColorB   = 75,   
        BorderColorDiaTLBR  = 76,   
        BorderColorDiaTRBL  = 77,      
        BorderTypeH    = 78,    
        BorderWidthH  = 79,      
        BorderColorH  = 80,      
        BorderTypeV   = 81,   
        BorderWidthV   = 82,      
        BorderColorV   = 83,  
        BorderTypeBar  = 84,      
        BorderWidthBar  = 85,     
        BorderColorBar =  86,       
        BorderType  = 87,    
        BorderWidth  = 88,    
        BorderColor  = 89,     
        BorderFlags   = 90,    
        PaddingAll   = 91,  
        ParProtected   = 92,   
        ParKeep  = 93,   
        ParKeepN  = 94,   
        /// <summary>
        /// Shares 94 with ParKeepN, so the two names are one value: they compare equal, and
        /// ToString on 94 may return either name.
        /// </summary>
        LastCopiedParProp   = 94,   
        Alignment  = 29,     
        VertAlignment  = 30,     
        PaddingLeft    = 24,     
        PaddingRight    = 25,     
        PaddingTop    = 26,     
        PaddingBottom   = 27,     
        IndentLeft  = 17,      
        IndentRight  = 18,      
        IndentFirst  = 19,      
        SpaceAfter  = 21,    
        SpaceBefore  = 20,    
        SpaceBetween  = 23,      
        WordSpacing   = 28,   
        LineHeight  = 22,      
        NumberLEVEL    = 32,     
        /// <summary>
        /// Shares 32 with NumberLEVEL, so a switch cannot have separate case labels for both names;
        /// the compiler rejects them as duplicate cases.
        /// </summary>
        OUTLINELEVEL   = 32,     
        NumberSTYLE    = 31,         
        NumberMODE   = 33,      
        NumberTEXTB =  34,     
        NumberTEXTA = 35,      
        NumberTEXT  = 36,     
        Number_STARTAT = 37,     
        Number_ALIGN  = 38,    
        Number_SPACE    = 39, 
        Number_RES1    = 47,     
        Number_RES2    = 48,    
        Number_RES3    = 49, 
        NumberFLAGS    = 45,     
        NumberFONT   = 40,     
        NumberFONTCOLOR   = 42,  
        NumberFONTSIZE  = 41,   
        NumberFONTSTYLES = 43,     
        NumberINDENT   = 44,    
        NumberPICTURE   = 46,   
        CharFont  = 1,      
        CharCharset = 2,       
        CharFontSize = 3,      
        CharWidth   =  4,    
        CharEffect   =  5, 
        CharStyleMask  = 6,     
        CharStyleON    = 7,    
        CharColor  = 8,      
        CharBGColor  = 9,      
        CharSpacing   = 10,    
        CharLevel   = 11,     
        CharHighlight  = 12,      
        UnderlineMode   = 13,      
        UnderlineColor  = 14,      
        TextLanguage   = 15,      
        CharStyleSheet = 16,    
        PAR_NAME       = 150,  
        PAR_COMMAND    = 151,      
        PAR_FORMAT  = 152,       
        Par_ResFlag1  = 153,    
        ParProtectStyle = 154,      
        ParOnlyNumbers =  155,      
        ParOneLine = 156,        
        Par_ResFlag2 = 157,        
        Par_ResFlag3  = 158,        
        NumberStart = 159,        
        ParIsOutline = 160,
        ParOutlineBreak = 161,	
        MaxLength = 162,
		LINENUM_INC = 140,		
		LINENUM_START = 142,		
		LINENUM_X = 141,		
		LINENUM_FLAGS = 143,
		COLUMNS = 144,		
		COLUMNS_X = 145,		
		COLFLAGS = 146,		
		COLRES1 = 147,		
		COLRES2 = 148,		
		COLUMNS_Y = 149,
		COLWIDTH_PC = 175,
		COLWIDTH = 176,		
		COLRESERVED = 177,		
		CellSpaceL = 170,		
		CellSpaceR = 171,		
		CellSpaceT = 172,		
		CellSpaceB = 173,		
		CELLFlags	= 174,		
		CELLRes1 = 178,		
		CELLRes2 = 179,		
		STYLE_FLAGS	= 180,		
		STYLE_NEXT_NAME = 181,		
		STYLE_BASE_NAME = 182,
        USER = 168,            
        USER2 = 169,          
        CounterReset = 134,      
        CounterIncrement = 136,   
        CounterID = 135,      
        ContentBefore =  137,   
        ContentAfter   = 138,     
        ContentDefault  =  139,      
        USEHTMLSYNTAX =  128,       
        BANDFLAGS_1 = 129,
        BANDFLAGS_2 = 130,
        BANDPAR_1 = 131,
        BANDPAR_2 = 132,
        BANDPAR_STR = 133
    }


    /// <summary>
    /// Flags lets values be combined with |, for example BOLD | UNDERLINE is 0x1 | 0x4 = 0x5. Each
    /// member is a single bit from 0x1 to 0x4000. There is no named zero member, so an empty set
    /// formats as "0".
    /// </summary>
    [Flags]
    public enum WPSTY
    {
		BOLD = 0x1,
		ITALIC = 0x2,
		UNDERLINE = 0x4,
		STRIKEOUT = 0x8,
		SUPERSCRIPT = 0x10,
		SUBSCRIPT = 0x20,
		HIDDEN = 0x40,
		UPPERCASE = 0x80,
		_BIT9 = 0x100,
		LOWERCASE = 0x200,
		NOPROOF = 0x400,
		DBLSTRIKEOUT = 0x800,
		_BIT13 = 0x1000,
		PROTECTED = 0x2000,
		_BIT15  = 0x4000
    };

    /// <summary>
    /// The numbers have gaps and WIDECHAR (15) sits below CHAR (16), so not every integer from 1 to
    /// 24 is a named style, and 0 has no name.
    /// </summary>
    public enum WPNUM
    {
		ARABIC = 1,
        UP_ROMAN = 2,
		LO_ROMAN = 3,
		UP_LETTER = 4,
		LO_LETTER = 5,
		LO_ORDINAL = 6,
		Text = 7,
		ORDINAL_TEXT = 8,
		CHAR = 16,
		WIDECHAR = 15,
		CIRCLE = 19,
		ARABIC0 = 23,
		BULLET = 24
    };

    /// <summary>
    /// Each value is the bit index of the WPSTY member with the same name. For example, 1 &lt;&lt;
    /// (int)WPWRT.PROTECTED is 1 &lt;&lt; 13 = 0x2000 = WPSTY.PROTECTED, so the two enums must be
    /// changed together.
    /// </summary>
    public enum WPWRT
    {
		BOLD = 0x0,
		ITALIC = 0x1,
		UNDERLINE = 0x2,
		STRIKEOUT = 0x3,
		SUPERSCRIPT = 0x4,
		SUBSCRIPT = 0x5,
		HIDDEN = 0x6,
		UPPERCASE = 0x7,
		_BIT9 = 0x8,
		LOWERCASE = 0x9,
		NOPROOF = 0xa,
		DBLSTRIKEOUT = 0xb,
		_BIT13 = 0xc,
		PROTECTED = 0xd,
	   _BIT15  = 0xe
    };

    /// <summary>
    /// Values run without gaps from 1 to 18. default(WPUND) is 0, which has no name here.
    /// </summary>
    public enum WPUND
    {
		Standard = 1,
		Dotted = 2,
		Dashed = 3,
		Dashdotted = 4, 
		Dashdotdotted = 5, 
		Double = 6, 
		Heavywave = 7,
		Longdashed = 8, 
		Thick = 9,
		Thickdotted = 10, 
		Thickdashed = 11, 
		Thickdashdotted = 12, 
		Thickdashdotdotted = 13,
		Thicklongdashed = 14, 
		Doublewave = 15,
 		WordUnderline = 16,
 		wave = 17,
 		curlyunderline = 18
	};

    /// <summary>
    /// No member has an explicit value, so each number is its position, from errNoError = 0 to
    /// errLast = 30. Inserting or reordering members renumbers every later code. The eight
    /// errNoError names take 0 through 7, ahead of all the error cases.
    /// </summary>
    public enum WPErrNr
        {
        errNoError,
		errNoErrorReturnInt,
        errNoErrorReturnName,
		errNoErrorReturnBuffer2,
		errNoErrorDataStrReturn,
		errNoErrorHGLOBALReturn,
		errNoErrorInterfaceReturn,
		errNoErrorExtReturn,
		errDialogIsOpen,
		errMessage,
		errExceptionMsg,
		errParamIsNULL,
		errParamBufferUnexpected,
		errParamNotExpected,
		errSParamNotExpected,
		errIOExceptionMsg,
		errEditorIsNotInitialized,
		errNotImplemented,  
		errCommandIDtooLarge,
		errDontFindCommand,
		errFileNotFound,
		errEntryNotFound,
		errIllegalParameter,
		errUnknownPropertyId,
		errPropertyNotSelected,
		errNoStyleSelected,
		errCannotFindStyle,
		errThereIsNoCurrentBlock,
		errXMLDataNotLoaded,
		errEditorNotInCorrectState,
		/// <summary>
		/// Because it is declared last, its value equals the number of members above it (30). That
		/// stays true only while it remains the final member.
		/// </summary>
		errLast
        };

    /// <summary>
    /// Implicit values run from ScreenFonts = 0 to ParStyleNamesCSS = 11 in declaration order. New
    /// ids have to be appended at the end if existing numbers must keep their meaning.
    /// </summary>
    public enum getlistID
    {
        ScreenFonts,
        PrinterFonts,
        TTFonts,
        PrinterNames,
        PaperNames,
        PrinterTrayNames,
        ActionNames,
        DefaultColors,
        UsedColors,
        ParStyleNames,
        ParStyleNamesWPCSS,
        ParStyleNamesCSS
    };
}
