using System;
using System.Runtime.Serialization;

namespace Seldarel.Ralmeza.Analyzer
{
    public partial class CLnaPacket
    {
        /// <summary>
        /// Takes ownership of a packet the analyzer read.
        /// </summary>
        unsafe internal CLnaPacket(CGSLonPacket* packet) : this()
        {
            Attach(packet);
        }

        /// <summary>
        /// Rebuilds the packet from what GetObjectData wrote, so it decodes as before.
        /// </summary>
        unsafe protected CLnaPacket(SerializationInfo info, StreamingContext context) : this()
        {
            byte[] frame = (byte[])info.GetValue("Frame", typeof(byte[]));
            DateTime time = DateTime.FromBinary(info.GetInt64("Time"));
            Attach(GSLonInterfaceExWrapper.NewPacket(info.GetInt32("Index"), time, frame, info.GetBoolean("CRC_Error")));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Index", Index);
            // As ticks: Mono's SOAP reader cannot read a DateTime back from an ISerializable object.
            info.AddValue("Time", Time.ToBinary());
            info.AddValue("Frame", MessageBuffer);
            info.AddValue("CRC_Error", CRC_Error);
        }

        /// <summary>
        /// The header wrappers get copies of the first two bytes, where the frame has them.
        /// </summary>
        unsafe void Attach(CGSLonPacket* packet)
        {
            m_pPacket = packet;
            if (packet->m_nLength > 0)
                m_LPDU.m_pLPDUHeader = GSLonInterfaceExWrapper.New(*(LPDUHeader*)packet->m_pData);
            if (packet->m_nLength > 1)
                m_NPDU.m_pNPDU = GSLonInterfaceExWrapper.New(*(NPDU1*)(packet->m_pData + 1));
        }

        /// <summary>
        /// Number of the packet in its capture, from 1.
        /// </summary>
        unsafe public int Index
        {
            get { return m_pPacket == null ? 0 : m_pPacket->m_nIndex; }
        }

        /// <summary>
        /// When the packet was read.
        /// </summary>
        unsafe public DateTime Time
        {
            get { return m_pPacket == null ? new DateTime() : DateTime.FromBinary(m_pPacket->m_Time); }
        }

        [System.ComponentModel.Category("Address")]
        unsafe public byte SourceSubnet
        {
            get { return GSLonInterfaceExWrapper.SourceSubnet(m_pPacket); }
        }

        [System.ComponentModel.Category("Address")]
        unsafe public byte SourceNode
        {
            get { return GSLonInterfaceExWrapper.SourceNode(m_pPacket); }
        }

        [System.ComponentModel.Category("Address")]
        unsafe public byte DestinationSubnet
        {
            get { return GSLonInterfaceExWrapper.DestinationSubnet(m_pPacket); }
        }

        [System.ComponentModel.Category("Address")]
        unsafe public byte DestinationNode
        {
            get { return GSLonInterfaceExWrapper.DestinationNode(m_pPacket); }
        }

        [System.ComponentModel.Category("Address")]
        unsafe public byte DestinationGroup
        {
            get { return GSLonInterfaceExWrapper.DestinationGroup(m_pPacket); }
        }

        [System.ComponentModel.Category("Address")]
        unsafe public string DestinationNeuronID
        {
            get { return GSLonInterfaceExWrapper.DestinationNeuronID(m_pPacket); }
        }

        /// <summary>
        /// The whole frame, CRC left off.
        /// </summary>
        unsafe public byte[] MessageBuffer
        {
            get { return m_pPacket == null ? new byte[0] : GSLonInterfaceExWrapper.ToByteArray(m_pPacket->m_pData, m_pPacket->m_nLength); }
        }

        /// <summary>
        /// The APDU; empty when the frame is too short.
        /// </summary>
        unsafe public byte[] DataBuffer
        {
            get { return GSLonInterfaceExWrapper.Data(m_pPacket); }
        }
    }
}
