using System.Collections.Generic;
using Talrenix.Communications;

namespace Talrenix.Cqs.Protocol
{
    public class CfmInstructionCollection : CqsInstruction, IEnumerable<IResponse>
    {
        private List<IResponse> _r = new List<IResponse>();
        public CfmInstructionCollection(PredicateEventHandler<ResponseEventArgs> handler)
            : base(handler)
        {
        }

        public int Count
        {
            get { return _r.Count; }
        }

        public void Add(IResponse r)
        {
            _r.Add(r);
        }

        public IEnumerator<IResponse> GetEnumerator()
        {
            return _r.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _r.GetEnumerator();
        }

        public IResponse this[int index]
        {
            get { return _r[index]; }
        }
    }
}
