using System.Collections.Generic;

namespace HDModel {
	// Pairs of two kinds of key, each found from the other.
	public class PairSet<A, B> {
		private Dictionary<A, B> m_toSecond = new Dictionary<A, B>();
		private Dictionary<B, A> m_toFirst = new Dictionary<B, A>();

		public void Add(A first, B second) {
			m_toSecond.Add(first, second);
			m_toFirst.Add(second, first);
		}

		public B Get(A first) { return m_toSecond[first]; }
		public A Get(B second) { return m_toFirst[second]; }
	}
}
