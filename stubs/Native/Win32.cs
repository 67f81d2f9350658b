// Stand-ins for types that only NativeModule.cs names: Windows SDK types, the native half's own classes that the managed side never calls, the
// gcroot that holds the start-up message, the list that FindNodes fills, and the types whose use shows only a trivial destructor or
// assignment, so that nothing tells their meaning (bs, fe, hm). They exist so that
// NativeModule.cs compiles as it was written; nothing in the library uses them and they hold no data.
public struct HINSTANCE__ { }
public struct HRSRC__ { }
public struct HKEY__ { }
public struct _SYSTEMTIME { }
public struct _GUID { }
public struct _RTL_CRITICAL_SECTION { }
public struct _EXCEPTION_POINTERS { }
public struct _s__ThrowInfo { }
public struct tagVARIANT { }
public struct CGSLonInterface { }
public struct CGSLonInterface709B { }
public struct CGSVniDevice { }
public struct CVniLonAnalyzer { }
public struct CGSFileTime { }
public struct CWldv32DllEx { }
public struct CGSTokenizer { }
public struct CImportHexDump { }
public struct CImportHexDumpEx { }
public struct CGSAnalyzerBase { }
public struct DomainStruct { }
public struct sNV2 { }
public struct CNvIndex { }
public enum MSG_TYPE { }
public enum LDVCode { }
public struct DomainId { }
public struct NodeAddress { }
public struct LdvDriverWrapper { }
public struct GcRoot { }
public struct bs { }
public struct NodeList { }
public struct fe { }
public struct hm { }
