// Stand-ins for types that only NativeModule.cs names: Windows SDK types, the native half's own classes that the managed side never calls, and the
// decompiler-named STL instantiations (bi, u, ca, ...). They exist so that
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
public struct bi { }
public struct bp { }
public struct bq { }
public struct br { }
public struct bs { }
public struct bz { }
public struct ca { }
public struct cb { }
public struct cc { }
public struct cl { }
public struct cu { }
public struct cv { }
public struct cw { }
public struct cx { }
public struct da { }
public struct dc { }
public struct dd { }
public struct de { }
public struct df { }
public struct dg { }
public struct dh { }
public struct di { }
public struct dm { }
public struct dn { }
public struct dp { }
public struct dq { }
public struct fe { }
public struct fq { }
public struct hm { }
public struct ho { }
public struct ht { }
public struct u { }
public struct nl { }
public struct db
{
    public struct _Node { }
}
public struct dl
{
    public struct _Node { }
}
