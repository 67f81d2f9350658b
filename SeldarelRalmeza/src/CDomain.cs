/*
 * Wraps an unmanaged CDomainBase record in a managed object that owns its own heap copy, and
 * supplies a type converter so the object shows as a one-line summary that can be expanded in a
 * property view. Each CDomain allocates its block with Marshal.AllocHGlobal in a constructor. Its
 * properties read and write the fields straight through the pointer, and Dispose frees the block.
 */
using System.Runtime.InteropServices;
using System;
using System.ComponentModel;

namespace Seldarel.Ralmeza
{
  /// <summary>
  /// Lets a CDomain be shown as a string, while keeping the expandable behaviour inherited from
  /// ExpandableObjectConverter for other targets.
  /// </summary>
  class CDomainConverter : ExpandableObjectConverter
  {
    [return: MarshalAs(UnmanagedType.U1)]
    public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      if (destinationType == typeof(string)) return true;
      return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      // The check compares runtime types exactly, so an object whose type is not exactly CDomain
      // falls through to base.ConvertTo.
      if ((destinationType == typeof(string)) && (value.GetType() == typeof(CDomain)))
      {
        CDomain dom = (CDomain)value;
        // An unused domain shows only the word Unused, so its ID, subnet and node are not printed.
        if (dom.IsUsed)
          return String.Format("Domain:{0}, Subnet:{1}, Node:{2}", dom.DomainID, dom.Subnet, dom.NodeNr);
        else
          return "Unused";
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }

  [TypeConverterAttribute(typeof(CDomainConverter)),
   DescriptionAttribute("")
  ]
  public partial class CDomain : IDisposable
  {
    public unsafe Byte Subnet {
      get { return m_pDom->m_Subnet; }
      set { m_pDom->m_Subnet = value; }
    }

    public unsafe Byte NodeNr {
      get { return m_pDom->m_NodeNr; }
      set { m_pDom->m_NodeNr = value; }
    }

    public unsafe Boolean IsUsed {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_pDom->IsUsed(); }
      [param: MarshalAs(UnmanagedType.U1)]
      set { m_pDom->SetUsed(value); }
    }

    public unsafe Byte Length {
      get { return m_pDom->m_ucLen; }
    }

    unsafe CDomainBase* m_pDom;

    /// <summary>
    /// Copies the pointed-to struct into a fresh block, so later changes to the source, or freeing
    /// it, do not reach this object.
    /// </summary>
    internal unsafe CDomain(CDomainBase* dom)
    {
      m_pDom = (CDomainBase*)Marshal.AllocHGlobal(sizeof(CDomainBase));
      *m_pDom = *dom;
    }

    public unsafe CDomain() {
      m_pDom = (CDomainBase*)Marshal.AllocHGlobal(sizeof(CDomainBase));
      *m_pDom = new CDomainBase();
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_pDom);
      m_pDom = null;
    }

    /// <summary>
    /// Returns the owned pointer itself. Dispose frees that block, so callers must neither free it
    /// nor keep it past Dispose.
    /// </summary>
    internal unsafe CDomainBase* GetDomainBase() { return m_pDom; }

    /// <summary>
    /// Unlike the converter, this prints the IDs whether or not IsUsed is set.
    /// </summary>
    public override unsafe String ToString() {
      return String.Format("Domain:{0}, Subnet:{1}, Node:{2}", DomainID, Subnet, NodeNr);
    }

    #region IDisposable Members

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
    {
      if (disposing)
        CleanUp();
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    #endregion
  }
}
