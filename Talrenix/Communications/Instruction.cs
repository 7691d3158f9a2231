using System;

namespace Talrenix.Communications
{
    /// <summary>
    /// Tells whether e.Object answers e.Instruction; the handler keeps the answer in the instruction's Tag.
    /// </summary>
    public delegate bool PredicateEventHandler<T>(object sender, T e);

    /// <summary>
    /// What Connection.Process returns.
    /// </summary>
    public enum ProcessError
    {
        None,
        NotConnected,
        SendFailed,
        Timeout,
    }

    /// <summary>
    /// A parsed object offered to the instruction that waits for its reply.
    /// </summary>
    public class ResponseEventArgs : EventArgs
    {
        public ResponseEventArgs(Instruction instruction, object obj)
        {
            Instruction = instruction;
            Object = obj;
        }

        public Instruction Instruction { get; private set; }
        public object Object { get; private set; }
    }

    /// <summary>
    /// One command sent to a device, with the handler that recognises its reply.
    /// </summary>
    public class Instruction
    {
        public Instruction(PredicateEventHandler<ResponseEventArgs> handler)
        {
            Handler = handler;
        }

        public PredicateEventHandler<ResponseEventArgs> Handler { get; private set; }

        /// <summary>
        /// the bytes sent
        /// </summary>
        public byte[] Command { get; set; }

        /// <summary>
        /// the reply, once the handler accepted one
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Checksum of a frame from its start byte to its last data byte: 0x40 | (sum &amp; 0x3F).
        /// Never 0x0D, and below 0x80 so it survives the text encoding.
        /// </summary>
        public static int GetChecksum(string s)
        {
            byte[] b = CommOps.GetBytes(s);
            return GetChecksum(b, b.Length);
        }

        internal static int GetChecksum(byte[] b, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += b[i];
            }
            return 0x40 | (sum & 0x3F);
        }
    }
}
