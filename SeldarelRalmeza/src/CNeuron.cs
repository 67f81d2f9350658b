/*
 * Wraps native neuron and network-variable objects for managed callers. A CNeuron gets its native
 * base from GSLonInterfaceExWrapper and, when built from a node, creates one CNetworkVariable per
 * entry of the node's array, each holding a back-reference to that neuron. The network variable
 * properties read their values straight from fixed byte offsets of the native block. Dispose on
 * CNeuron deletes the native neuron base and sets the pointer to null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza
{
    #region CNetworkVariable

    public partial class CNetworkVariable : IDisposable
    {
        /// <summary>
        /// Native block that every property below reads by raw byte offset, so it must be non-null
        /// before any of them is called.
        /// </summary>
        unsafe internal CNvBase* m_pNvBase;
        /// <summary>
        /// Owning neuron; the node constructor of CNeuron passes itself here.
        /// </summary>
        internal CNeuron m_pNeuron;

        unsafe internal CNetworkVariable(CNeuron pNeuron, CNvBase* pNvBase)
        {
            m_pNvBase = pNvBase;
            m_pNeuron = pNeuron;
        }

        /// <summary>
        /// Leaves m_pNvBase null, so the properties have nothing to read until an instance comes
        /// from the internal constructor.
        /// </summary>
        public CNetworkVariable() { }

        public CNeuron Neuron
        {
            get { return m_pNeuron; }
        }

        unsafe public Int16 Index
        {
            get
            {
                // Reads the first two bytes as one Int16 in machine byte order.
                return *(Int16*)m_pNvBase;
            }
        }

        unsafe public Byte SNVTType
        {
            get
            {
                return *((Byte*)m_pNvBase + 8);
            }
        }

        unsafe public Int16 Length
        {
            get
            {
                // Keeps only the low five bits of byte 5, so the result is 0 to 31; for example, a
                // byte of 0xE3 gives 3.
                return (Int16)(*((Byte*)m_pNvBase + 5) & 0x1f);
            }
        }

        unsafe public UInt16 Selector
        {
            get
            {
                // Shift binds before & and & before |, so the low six bits of byte 2 become the
                // high byte and byte 3 the low byte; for example, bytes 0xC5 and 0x12 give 0xC500
                // & 0x3F00 = 0x0500, then 0x0512.
                return (UInt16)(*((Byte*)m_pNvBase + 2) << 8 & 0x3f00 | *((Byte*)m_pNvBase + 3));
            }

        }

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    #endregion

    #region NeuronC

    //
    // Implements all NEURON C function calls
    //
    public class CNeuron : IDisposable
    {
        unsafe internal CNeuronBase* m_pNeuronBase;
        internal readonly List<CNetworkVariable> m_nvs;

        unsafe internal CNeuron(CNODEWrapper* node)
        {
            // Builds a list of CNetworkVariable objects that
            // represent the actual neuron variables.
            m_nvs = new List<CNetworkVariable>();

            CNvBase* pNvBase;

            int offset = 0;

            m_pNeuronBase = GSLonInterfaceExWrapper.New(node);

            //
            // Create the CNetworkVariable objects
            // and save them in a list
            //
            for (int i = 0; i < node->Length; i++, offset = offset + 42)
            {
                // Entries are 42 bytes apart, so entry i starts at byte i*42 (i = 2 gives 84);
                // dereferencing the pointer passes that struct by value to New.
                pNvBase = GSLonInterfaceExWrapper.New(*(CNvBase*)((byte*)node->m_pArray + offset));
                m_nvs.Add(new CNetworkVariable(this, pNvBase));
            }
        }

        /// <summary>
        /// Leaves NetworkVariables empty; only the node constructor fills the list.
        /// </summary>
        unsafe internal CNeuron(CNeuronBase* pNeuronBase)
        {
            m_nvs = new List<CNetworkVariable>();

            m_pNeuronBase = GSLonInterfaceExWrapper.New(pNeuronBase);
        }

        unsafe public CNeuron()
        {
            m_nvs = new List<CNetworkVariable>();

            m_pNeuronBase = GSLonInterfaceExWrapper.New();
        }

        unsafe private void DisposeCPP()
        {
            // Deletes the native neuron base that a constructor obtained from the wrapper.
            GSLonInterfaceExWrapper.Delete(m_pNeuronBase);
            m_pNeuronBase = null;
        }

        public List<CNetworkVariable> NetworkVariables
        {
            get { return m_nvs; }
        }

        #region IDisposable Members

        /// <summary>
        /// With false nothing is released; only Dispose() passes true.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    #endregion
}
