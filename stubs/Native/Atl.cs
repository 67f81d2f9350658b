// Stand-ins for types that only NativeModule.cs names: the ATL (Active Template Library) classes of the native half. They exist so that
// NativeModule.cs compiles as it was written; nothing in the library uses them and they hold no data.
namespace ATL
{
    public struct CAtlBaseModule { }
    public struct CSimpleString { }
    public struct CString { }
    public struct CStringData { }
    public struct CAtlException { }
    public struct ATLSTRINGRESOURCEIMAGE { }
    public struct IAtlStringMgr { }
    public struct CComBSTR { }
    public struct CComVariant { }
    public struct CComCriticalSection { }
    public struct CHandle { }
    public struct CRegKey { }
    public struct CAtlReleaseManagedClassFactories { }
}
