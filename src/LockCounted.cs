using Utils.Logging;

namespace Utils {
	/// <summary>
	/// Name changed from LockWithLogging,
	/// since other programs made assuptions on certain
	/// parameters that just got thrown away.
	/// </summary>
	public class LockCounted {
        /// <summary>
        /// CompareExchange with equal values gives an atomic read with a memory barrier.
        /// </summary>
        public int counter {
			get { return System.Threading.Interlocked.CompareExchange(ref _counter, 0, 0); }
		}
		private int _counter = 0;
        readonly private object _obj;

		public LockCounted(object lock_object) {
            _obj = lock_object;
		}

        public LockCounted() {
            _obj = new object();
        }

        public virtual bool TryEnter() {
            return TryEnter(-1);
        }

		/// <summary>
		/// The counter counts callers waiting on or holding the lock. It goes up before waiting and
		/// comes back down if the lock was not taken.
		/// </summary>
		public virtual bool TryEnter(int timeout_ms) {
			/*
			 * Given the usage of this class, it is safe to assume we won't be skipping
			 * Interlocked.Increment at times (when initially entering the finaly block).
			 */
			int local_counter = int.MinValue;
            bool ret_value = false;
			try {
				// Finally blocks may run even when "nothing"
				// after the try was run. In that case don't
				// do anything inside the finally block.
				try {}
				finally {
					local_counter = System.Threading.Interlocked.Increment(ref _counter);
				}

				System.Threading.Monitor.TryEnter(
                    _obj,
					timeout_ms,
					ref ret_value
				);
			}
			finally {
                // If the call to Monitor.TryEnter timed out, or something weird happened
                // such that ret_value is false, or if the call failed so
                // badly we never got a chance to increment the counter, decrement the counter.
                if (local_counter == int.MinValue || !ret_value) {
                    System.Threading.Interlocked.Decrement(ref _counter);
                }
            }
            return ret_value;
		}

		/// <summary>
		/// Must be called only by the thread holding the lock. Monitor.Exit throws otherwise, after
		/// the counter has already been decremented.
		/// </summary>
		public void Exit() {
			try {
				// Finally blocks may run even when "nothing"
				// after the try was run. In that case don't
				// do anything inside the finally block.
			}
			finally {
				System.Threading.Interlocked.Decrement(ref _counter);
			}
			System.Threading.Monitor.Exit(_obj);
		}
	}
}
