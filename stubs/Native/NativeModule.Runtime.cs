// Stand-ins for the helpers and globals that only NativeModule.cs names: the MSVC runtime, ATL, STL
// and C++/CLI start-up functions that the decompiler named (afu, aeq, ...). They exist so that
// NativeModule.cs compiles as it was written; the native half they belong to is not here, so the
// functions throw NotSupportedException, except afu, which raises the HRESULT as ATL does.
using System;
using System.Runtime.InteropServices;
using ATL;
using CrtImplementationDetails;
using std;
using CLonDeviceDef = CFindLonDevices.CLonDeviceDef;

internal enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

internal partial class NativeModule
{
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static int aby;
    internal static bool abv, abw, abx, acg;
    internal static uint ack;
    internal unsafe static delegate*<void>* acl;
    internal unsafe static delegate*<void>* acm;

    static Exception NativeHalfMissing()
    {
        return new NotSupportedException("The native half of this library is not present.");
    }

    internal static void afu(int hr) { throw Marshal.GetExceptionForHR(hr); }

    internal static object ava() { throw NativeHalfMissing(); }
    internal static void avb() { throw NativeHalfMissing(); }
    internal static void auz(object value) { throw NativeHalfMissing(); }
    internal unsafe static void auj(LanguageSupport* h) { throw NativeHalfMissing(); }
    internal static void aum() { throw NativeHalfMissing(); }
    internal static void atv() { throw NativeHalfMissing(); }
    internal static bool ats() { throw NativeHalfMissing(); }
    internal static bool atr() { throw NativeHalfMissing(); }
    internal static void ari() { throw NativeHalfMissing(); }
    internal unsafe static int _atexit_m(delegate*<void> func) { throw NativeHalfMissing(); }
    internal static void _exit_callback() { throw NativeHalfMissing(); }
    internal static void _app_exit_callback() { throw NativeHalfMissing(); }

    internal unsafe static CStringData* aeq(CStringData* data) { throw NativeHalfMissing(); }
    internal unsafe static void aer(CSimpleString* h, char* pszSrc, int length) { throw NativeHalfMissing(); }
    internal unsafe static void akj(CSimpleString* h, char* pszSrc, int length) { throw NativeHalfMissing(); }
    internal unsafe static void akl(CSimpleString* h, int length) { throw NativeHalfMissing(); }
    internal unsafe static void aee(CSimpleString* h, char* pch, int length, IAtlStringMgr* mgr) { throw NativeHalfMissing(); }
    internal unsafe static void aej(CSimpleString* h, CSimpleString* src) { throw NativeHalfMissing(); }
    internal unsafe static void afc(CSimpleString* h, int length) { throw NativeHalfMissing(); }
    internal unsafe static void afd(CSimpleString* h, int length) { throw NativeHalfMissing(); }
    internal unsafe static int aei(CString* h, HINSTANCE__* instance, uint id) { throw NativeHalfMissing(); }
    internal unsafe static HINSTANCE__* afh(uint id, ushort language) { throw NativeHalfMissing(); }
    internal unsafe static ATLSTRINGRESOURCEIMAGE* afm(HINSTANCE__* instance, HRSRC__* resource, uint id) { throw NativeHalfMissing(); }
    internal unsafe static CString* ajt(CString* h, char* pszTargets) { throw NativeHalfMissing(); }

    internal unsafe static CLonDeviceDef* agj(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static CLonDeviceDef* agw(LonDeviceDefIterator first, LonDeviceDefIterator last, CLonDeviceDef* dest, LonDeviceDefAllocator* al, _Nonscalar_ptr_iterator_tag category) { throw NativeHalfMissing(); }
    internal unsafe static PacketListNod._Node* alb(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static AddressTreeNod._Node* ang(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static void amf(AddressTreeUncheckedIterator* h) { throw NativeHalfMissing(); }
    internal unsafe static char* ate(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static WString* aso(WString* h, WString* right, uint position, uint count) { throw NativeHalfMissing(); }
    internal unsafe static void arr(_Iterator_base12* h, _Iterator_base12* right) { throw NativeHalfMissing(); }

    internal unsafe static bool ain(CImportHexDump* h, char* line) { throw NativeHalfMissing(); }
    internal unsafe static CGSLonPacket* aio(CImportHexDump* h) { throw NativeHalfMissing(); }
    internal unsafe static void air(CImportHexDumpEx* h) { throw NativeHalfMissing(); }
}
