using System;
using System.Threading.Tasks;

namespace EVTELIX.Util {
	
	// Work run on another thread; the frame loop polls IsDone, then Get gives the result or rethrows the failure.
	public class Future<T> {
		
		private static Task last_ = Task.CompletedTask; // one worker: each piece of work after the one made before it
		private readonly Task<T> task_;
		
		public Future(Func<T> work) {
			last_ = task_ = last_.ContinueWith(_ => work(), TaskScheduler.Default);
		}
		
		public bool IsDone {
			get { return task_.IsCompleted; }
		}
		
		public T Get() {
			try {
				return task_.Result;
			} catch (AggregateException e) {
				throw e.InnerException;
			}
		}
		
	}
	
}
