// Converted from: https://www.pinvoke.net/default.aspx/gdi32.enumfontfamiliesex

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace SolreVex.Report.Utils
{
	/// <summary>
	/// Collects the installed fixed-pitch fonts. GDI enumerates font families through a callback
	/// that adds fixed-pitch face names to a static set, and the method returns the WPF system font
	/// families whose Source is in that set. The set is shared static state and is cleared at the
	/// start of each call.
	/// </summary>
	static class FixedPitchFonts
	{
		private const int DEFAULT_CHARSET = 1;
		private const int FIXED_PITCH = 1;
		private const int FF_DONTCARE = 0;
		private const int FW_REGULAR = 400; //Font Weight Regular = 400

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		private static extern int EnumFontFamiliesEx(IntPtr hdc, [In] ref LOGFONT lpLogfont,
		   EnumFontFamExProcDelegate lpEnumFontFamExProc, IntPtr lParam, uint dwFlags);

		[DllImport("user32.dll")]
		private static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern bool ReleaseDC(IntPtr hWnd, IntPtr hDC);

		private delegate int EnumFontFamExProcDelegate(IntPtr lpelfe, IntPtr lpntme, int FontType, int lParam);

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct LOGFONT
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}
		/// <summary>
		/// These layouts describe the physical-font data; the callback does not read lpntme.
		/// </summary>
		private struct NEWTEXTMETRICEX
		{
			public NEWTEXTMETRIC ntmTm;
			public FONTSIGNATURE ntmFontSig;
		}

		private struct NEWTEXTMETRIC
		{
			public int tmHeight;
			public int tmAscent;
			public int tmDescent;
			public int tmInternalLeading;
			public int tmExternalLeading;
			public int tmAveCharWidth;
			public int tmMaxCharWidth;
			public int tmWeight;
			public int tmOverhang;
			public int tmDigitizedAspectX;
			public int tmDigitizedAspectY;

			// NB: declaring tmFirstChar, tmLastChar, tmDefaultChar and tmBreakChar as int
			// introduces misaligned cut off of the name of mono font Consolas

			public byte tmFirstChar;
			public byte tmLastChar;
			public byte tmDefaultChar;
			public byte tmBreakChar;
			public byte tmItalic;
			public byte tmUnderlined;
			public byte tmStruckOut;
			public byte tmPitchAndFamily;
			public byte tmCharSet;

			public int ntmFlags;
			public int ntmSizeEM;
			public int ntmCellHeight;
			public int ntmAveWidth;
		}

		private struct FONTSIGNATURE
		{
			[MarshalAs(UnmanagedType.LPArray, SizeConst=4)]
			private int[] fsUsb;
			[MarshalAs(UnmanagedType.LPArray, SizeConst=2)]
			private int[] fsCsb;
		}
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct ENUMLOGFONTEX
		{
			public LOGFONT elfLogFont;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
			public string elfFullName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string elfStyle;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string elfScript;
		}

		// LPENUMLOGFONTEX is equal to LPENUMLOGFONTEXA
		private static int EnumFontFamExProc(
			IntPtr lpelfe,     // points to logical-font data
			IntPtr lpntme,     // points to physical-font data
			int FontType,      // type of font
			int lParam)        // application-defined data
		{
			ENUMLOGFONTEX enumerationFontEx = (ENUMLOGFONTEX)Marshal.PtrToStructure(lpelfe, typeof(ENUMLOGFONTEX));
			int fontType = enumerationFontEx.elfLogFont.lfPitchAndFamily;
			// The low two bits of lfPitchAndFamily hold the pitch, so a value of 49 gives 49 & 3 =
			// 1 and counts as fixed pitch, while 34 gives 34 & 3 = 2 and does not.
			if ((fontType & 3) == FIXED_PITCH)
			{
				String fontName = enumerationFontEx.elfLogFont.lfFaceName;
				FixedPitchFontNames.Add(fontName);
			}
			// A nonzero return tells GDI to keep enumerating; a zero would stop it.
			return 1;  // continue with the enumeration
		}

		/// <summary>
		/// A set, because a face can be reported once per character set; it also keeps the names
		/// sorted.
		/// </summary>
		private static SortedSet< String> FixedPitchFontNames {get; set;}

		public static IEnumerable<FontFamily> GetFixedPitchSystemFontFamilies()
		{
			LOGFONT lfont = new LOGFONT();
			IntPtr hdc = new IntPtr(0);

			// A zero window handle yields a device context for the whole screen, which is released
			// again after enumeration.
			IntPtr hWnd = GetDC(hdc);

			// With the default character set and an empty face name, GDI enumerates every
			// installed face rather than a single family.
			lfont.lfCharSet = DEFAULT_CHARSET;
			lfont.lfPitchAndFamily = FIXED_PITCH;
			lfont.lfFaceName = String.Empty;

			if (FixedPitchFontNames == null)
			{
				FixedPitchFontNames = new SortedSet<string>();
			}
			else
			{
				FixedPitchFontNames.Clear();
			}

			// The callback runs only during the synchronous EnumFontFamiliesEx call, so a local
			// delegate stays alive long enough.
			EnumFontFamExProcDelegate enumFontDelegate = EnumFontFamExProc;
			EnumFontFamiliesEx(hWnd, ref lfont, enumFontDelegate, new IntPtr(0), 0);
			ReleaseDC(hdc, hWnd);

			// The query is deferred and reads the static set only when enumerated. A later call
			// that clears and refills the set therefore changes what an earlier, not yet
			// enumerated result yields. Names must match FontFamily.Source exactly.
			return Fonts.SystemFontFamilies.Where(f => FixedPitchFontNames.Contains(f.Source));
		}
	}
}
