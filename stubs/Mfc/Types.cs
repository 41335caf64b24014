// Stand-in for the MFC, ATL, C++ library and Win32 types that the module uses. MFC and Win32 are
// the host that cannot run here; these records keep the offsets the module reads (CWnd handle at
// +32, archive mode at +24, data exchange save flag at +0 and dialog at +4).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct AFX_MSGMAP { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CRuntimeClass { }
[StructLayout(LayoutKind.Explicit, Size = 32)] internal struct CArchive { [FieldOffset(24)] public int m_nMode; }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CDataExchange { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CString { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CPoint { public int x, y; }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct tagCREATESTRUCTW { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct tagMSG { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct CUIntArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct CObArray { }
internal struct CObject { } internal struct CCmdTarget { } internal struct CWnd { } internal struct CDialog { }
internal struct CFormView { } internal struct CView { } internal struct CFrameWnd { } internal struct CMDIChildWnd { }
internal struct CMDIFrameWnd { } internal struct CWinApp { } internal struct CDC { } internal struct CPrintInfo { }
internal struct CDocument { internal struct CDocumentAdapter { } }
internal struct CGdiObject { } internal struct CPalette { } internal struct CFile { } internal struct CStdioFile { }
internal struct CFileException { } internal struct CDumpContext { } internal struct COleDataObject { }
internal struct COleDispatchDriver { } internal struct CPropertyPage { } internal struct CPropertySheet { }
internal struct CComboBox { } internal struct CListCtrl { } internal struct tagNMHDR { } internal struct HWND__ { }
internal struct IDispatch { } internal struct IUnknown { } internal struct __POSITION { } internal struct _SECURITY_ATTRIBUTES { }
// The print preview's control host: CWinFormsControl<CrystalControl>, the gcroot of its events
// helper, and CWinFormsControlSite, the site that holds it.
internal struct CWinFormsControl { } internal struct gcroot { } internal struct CWinFormsControlSite { } internal struct CControlCreationInfoEx { }

namespace ATL {
	// CStringT and its base CSimpleStringT: a 4-byte handle to characters in the arena.
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CStringT { }
	[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CSimpleStringT { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct COleDateTime { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct COleDateTimeSpan { }
	internal struct IDocument { }
}

namespace std {
	[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct vector { }
	internal struct allocator { } internal struct hz { } internal struct _Container_base0 { } internal struct _Scalar_ptr_iterator_tag { }
}

namespace Microsoft.VisualC.MFC {
	internal class CWinFormsEventsHelper { public System.Windows.Forms.Control m_pControl; }
}
