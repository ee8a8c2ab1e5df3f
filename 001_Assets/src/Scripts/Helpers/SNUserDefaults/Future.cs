using System;
using System.Threading.Tasks;

namespace EVTELIX.Util {
	
	// Work run on another thread; the frame loop polls IsDone, then Get gives the result or rethrows the failure.
	public class Future<T> {
		
		private readonly Task<T> task_;
		
		public Future(Func<T> work) {
			task_ = Task.Run(work);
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
