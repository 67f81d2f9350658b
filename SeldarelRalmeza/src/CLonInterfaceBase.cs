using System;
using System.Runtime.InteropServices;
using Seldarel.Ralmeza.NeuronStructs;

namespace Seldarel.Ralmeza
{
    /// <summary>
    /// Base for interface implementations; a derived class supplies the native interface through
    /// SetGSLonInterface and keeps m_bOpened current.
    /// </summary>
    public abstract class CLonInterfaceBase : IDisposable
    {
        #region CTORs
        /// <summary>
        /// CTor, initializes everything
        /// </summary>        
        public unsafe CLonInterfaceBase()
        {
            m_pNI = null;
            m_bOpened = false;
        }
        #endregion

        #region Destructor Combined with IDiposable
        unsafe private void DisposeCPP()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the device.
        /// </summary>
        /// <param name="device">
        /// Pointer to a string representing the device.
        /// </param>
        /// <returns>Device open code.</returns>
        public abstract GSLDVCODE Open(string device, string port);

        /// <summary>
        /// Closes the device.
        /// </summary>
        /// <returns>Device close code.</returns>
        public abstract GSLDVCODE Close();

        #endregion

        unsafe protected void SetGSLonInterface(CGSLonInterfaceEx* pNI)
        {
            m_pNI = pNI;
        }

        /// <summary>
        /// Channel is passed as the device name and Port as the port.
        /// </summary>
        public GSLDVCODE Open(CLonDevice device)
        {
            return this.Open(device.Channel, device.Port);
        }
        
        /// <summary>
        /// True if connected to a device, false otherwise.
        /// </summary>
        public bool IsOpened
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bOpened; }
        }

        #region SEND_MESSAGE

        /// <summary>
        /// This method is not supported.
        /// It contains no implemented functionality.
        /// </summary>
        public int SendMessage(CNeuron neuron)
        {
            return 0;
        }

        #endregion

        /// <summary>
        /// Used to clear a status.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ClearStatus(CNeuron neuron)
        {
            // A null neuron is passed on as a null native pointer, and the native call decides
            // what that means.
            CNeuronBase* theNeuron;
            if (null != neuron)
                theNeuron = neuron.m_pNeuronBase;
            else
                theNeuron = null;
            return GSLonInterfaceExWrapper.ClearStatus(m_pNI, theNeuron);
        }

        /// <summary>
        /// Used to reset the neuron.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Reset(CNeuron neuron)
        {
            CNeuronBase* theNeuron;
            if (null != neuron)
                theNeuron = neuron.m_pNeuronBase;
            else
                theNeuron = null;
            // Always a soft reset; no other reset mode is offered here.
            return GSLonInterfaceExWrapper.Reset(m_pNI, theNeuron, nm_node_mode.LD_NODE_MODE_SOFT_RESET);
        }

        /// <summary>
        /// Used to change the state of the neuron.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetNodeState(CNeuron neuron, NodeStateEnum state)
        {
            CNeuronBase* theNeuron;
            if (null != neuron)
                theNeuron = neuron.m_pNeuronBase;
            else
                theNeuron = null;
            // Cast directly, so NodeStateEnum values must equal the native node-state values.
            return GSLonInterfaceExWrapper.SetNodeState(m_pNI, theNeuron, (nm_node_state)state);
        }

        #region Private members

        unsafe private CGSLonInterfaceEx* m_pNI;
        protected bool m_bOpened;

        #endregion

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
}
