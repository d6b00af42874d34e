/*
 * Maps the parallel-execution interface onto the Task Parallel Library.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace DevExpress.Mobile.Core.Internal {
	class DroidParallelService : IParallelService {
		public void Invoke(params System.Action[] actions) {
			Parallel.Invoke(actions);
		}

		public void ForEach<TLocal>(int fromInclusive, int toExclusive, int rangeSize, System.Func<TLocal> init, System.Func<Tuple<int, int>, TLocal, TLocal> partial, System.Action<TLocal> final) {
			// The range is split into chunks of rangeSize, so 0..10 by 4 gives [0,4), [4,8) and
			// [8,10). Each worker starts from init, folds its chunks through partial and hands its
			// result to final.
			Parallel.ForEach(Partitioner.Create(fromInclusive, toExclusive, rangeSize), init, (range, state, local) => {
				return partial(range, local);
			}, final);
		}
	}
}
