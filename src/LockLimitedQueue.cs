using Utils.Logging;

namespace Utils {
	/// <summary>
	/// Refuses entry once counter callers are already waiting or holding the lock, which caps the
	/// wait queue.
	/// </summary>
	public class LockLimitedQueue : LockCounted {
        private uint _max_queue_len = 0;

        public LockLimitedQueue(uint max_queue_len_, object lock_object) :
            base(lock_object) {
            _max_queue_len = max_queue_len_;
        }

        public LockLimitedQueue(uint max_queue_len_) :
            base() {
            _max_queue_len = max_queue_len_;
        }

        public override bool TryEnter() {
            bool acquired = false;
            // Locking on this makes the count check and increment one step against other TryEnter
            // calls. A call with an infinite wait blocks every other TryEnter on this object while
            // it waits.
            lock(this) {
                if (counter < _max_queue_len) {
                    acquired = base.TryEnter();
                }
                else {
                    Logger.Debug($"Queue full ({_max_queue_len} threads), access denied");
                }
            }
            return acquired;
        }

        public override bool TryEnter(int timeout_ms) {
            bool acquired = false;
            lock(this) {
                if (counter < _max_queue_len) {
                    acquired = base.TryEnter(timeout_ms);
                    if (!acquired) {
                        Logger.Debug($"Access denied by timeout");
                    }
                }
                else {
                    Logger.Debug($"Queue full ({_max_queue_len} threads), access denied");
                }
            }
            return acquired;
        }
    }
}
