using System;
using System.Collections.Generic;
using System.Text;
using System.Net.NetworkInformation;

// Required for Diagnostics

// Required for UdpClient & IpEndPoint

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Sending goes through System.Net.NetworkInformation.Ping. The hand-built packet fields only
    /// feed the checksum.
    /// </summary>
    public class ICMP : IDisposable
    {
        private const string pingMessage = "AgilentIOLibrariesInstrumentDiscoveryPing";
        //Create data with the right text
        private System.Net.NetworkInformation.Ping pingObject;
        /// <summary>
        /// The constructor replaces this array with the ASCII bytes of the message, which are the
        /// same length.
        /// </summary>
        private byte[] data = new byte[pingMessage.Length];

        //Define Properties
        //Define Buffer of type Byte[]
        public byte[] Message = new byte[1024];

        // Defines delegate function            
        public delegate void PingCallback(IPAddressEX ipAddressEx, int count, int maxCount);

        // A pointer to the caller
        public PingCallback PingCallbackMethod
        {
            set { _pingCallbackMethod = value; }
        }
        private PingCallback _pingCallbackMethod;

        
        public Byte Type;
        public Byte Code;
        public Int16 Checksum;
        public int MessageSize;
        private int SendPacketSize;

        // Constructor to Create a Regular Ping Request
        private ICMP()
        {
            pingObject = new System.Net.NetworkInformation.Ping();
            data = new byte[pingMessage.Length];
            data = System.Text.Encoding.ASCII.GetBytes(pingMessage);
        }

        // Creates a Packet that can be sent as an ICMP request
        public static ICMP CreateSendInstance()
        {
            ICMP icmp_pack = new ICMP();
            byte[] result = new byte[1024];

            // ICMP type 8, code 0, is an echo request. The checksum must be zero while it is being
            // computed.
            icmp_pack.Type = 8;
            icmp_pack.Code = 0;
            icmp_pack.Checksum = 0;

            // Identifier and sequence are both 1, written in machine byte order.
            Buffer.BlockCopy(BitConverter.GetBytes((Int16)1), 0, icmp_pack.Message, 0, 2); 
            Buffer.BlockCopy(BitConverter.GetBytes((Int16)1), 0, icmp_pack.Message, 2, 2);
            result = System.Text.Encoding.ASCII.GetBytes(pingMessage);
            Buffer.BlockCopy(result, 0, icmp_pack.Message, 4, result.Length);
            // MessageSize is the text length plus the 4 bytes of identifier and sequence.
            icmp_pack.MessageSize = result.Length + 4;

            // The checksum is computed over the header and body with the checksum field still
            // zero.
            icmp_pack.Checksum = icmp_pack.getChecksum();
            icmp_pack.SendPacketSize = icmp_pack.MessageSize + 4;

            return icmp_pack;
        }
        
                   
        public byte[] getBytes()
        {
            // Actual Packet has an IP Header Prepended to it. This is not touched by us.
            // We need to take care of the actual ICMP Headers 8 bytes after the IP Header starts.
            // Since the IP Header is 20 bytes, our array needs to be 8 more than allocated Message Size

            byte[] data = new byte[MessageSize + 9];
            Buffer.BlockCopy(BitConverter.GetBytes(this.Type), 0, data, 0, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(this.Code), 0, data, 1, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(this.Checksum), 0, data, 2, 2);
            Buffer.BlockCopy(Message, 0, data, 4, MessageSize);
            return data;
        }

        public Int16 getChecksum()
        {
            UInt32 chcksm = 0;
            byte[] data = getBytes();
            // The header is 8 bytes: type, code, checksum, plus the identifier and sequence, which
            // are already counted in MessageSize.
            int packetsize = MessageSize + 8;
            int index = 0;

            while (index < packetsize)
            {
                chcksm = Convert.ToUInt32(chcksm + Convert.ToUInt32(BitConverter.ToUInt16(data, index)));
                index += 2;
            }

            // This folds the carries twice to give a ones' complement sum. For example, 0x1FFFE
            // becomes 0xFFFF.
            chcksm = (chcksm >> 16) + (chcksm & 0xffff);
            chcksm += (chcksm >> 16);

            return (Int16)(~chcksm);
        }

        /// <summary>
        /// Start a simple ping synchronous operation. 
        /// True - Success
        /// False - Failure
        /// </summary>
        /// <param name="address">the destination computer to ping</param>
        /// <param name="recvTimeoutMs">the startup wait time for the ping in ms</param>
        public bool PingOneSynchronous(IPAddressEX address, int recvTimeoutMs)
        {
            if (pingObject == null)
            {
                throw new ApplicationException("ICMP object has been Disposed");
            }

            PingReply reply = null;
            bool returnResult = false;
            try
            {
                // ping until the ping comes back successful or the timeout is exceeded 
                bool retry = true;
                DateTime startTime = DateTime.Now;

                while (retry)
                {
                    // The payload is rewritten on each attempt, so the echo is compared against
                    // fresh bytes.
                    System.Text.Encoding.ASCII.GetBytes(pingMessage).CopyTo(data, 0);
                    // Each Send waits up to recvTimeoutMs, so the whole loop can run for about
                    // twice the timeout.
                    reply = pingObject.Send(address.IpAddressString, recvTimeoutMs, this.data);

                    if (reply == null)
                    {
                        // ping returned null.. Failure
                        retry = false;
                    }
                    else if (reply.Status == IPStatus.Success)
                    {
                        bool isEqual = true;

                        // Success needs the echoed buffer to equal the payload, not just a reply.
                        if (reply.Buffer.Length != this.data.Length)
                        {
                            isEqual = false;
                        }
                        else
                        {
                            for (int currentIndex = 0; currentIndex < this.data.Length; ++currentIndex)
                            {
                                if (reply.Buffer[currentIndex] != this.data[currentIndex])
                                {
                                    isEqual = false;
                                    break;
                                }
                            }
                        }

                        returnResult = isEqual;

                        // ping returned success.. Success
                        retry = false;
                    }
                    else
                    {
                        // Check the elapsed time to see if we are done waiting
                        System.TimeSpan elapsed = DateTime.Now - startTime;
                        // Elapsed time is rounded to whole milliseconds.
                        int runTime = (int)(elapsed.TotalMilliseconds + 0.5);

                        if (runTime > recvTimeoutMs)
                        {
                            retry = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                IoLog.Message(string.Format("PingException. Exception is \n{0}", e.Message), "ICMP.PingOne");
                returnResult = false;
            }

            return returnResult;
        }

        public void Dispose()
        {
            // Calling Dispose a second time throws, because the field is null by then.
            pingObject.Dispose();
            pingObject = null;
        }
    }    
}
