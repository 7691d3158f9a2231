/*
 * An instruction that also holds an ordered list of IResponse objects. The handler goes to the
 * CqsInstruction base, Add appends responses in call order, and callers read them back by index or
 * by enumeration.
 */
using System.Collections.Generic;
using Talrenix.Communications;

namespace Talrenix.Cqs.Protocol
{
    public class CfmInstructionCollection : CqsInstruction, IEnumerable<IResponse>
    {
        private List<IResponse> _responses = new List<IResponse>();
        public CfmInstructionCollection(PredicateEventHandler<ResponseEventArgs> handler)
            : base(handler)
        {
        }

        public int Count
        {
            get { return _responses.Count; }
        }

        public void Add(IResponse r)
        {
            _responses.Add(r);
        }

        public IEnumerator<IResponse> GetEnumerator()
        {
            return _responses.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _responses.GetEnumerator();
        }

        /// <summary>
        /// Indexes the list directly, so an index outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IResponse this[int index]
        {
            get { return _responses[index]; }
        }
    }
}
