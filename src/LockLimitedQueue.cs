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
            bool admitted;
            // Only the count check is locked on this, not the wait, so a caller waiting for the
            // lock holds back no other caller: those past the queue length are refused at once.
            // Two callers checking at the same moment may both be let in.
            lock(this) {
                admitted = counter < _max_queue_len;
            }
            if (admitted) {
                acquired = base.TryEnter();
            }
            else {
                Logger.Debug($"Queue full ({_max_queue_len} threads), access denied");
            }
            return acquired;
        }

        public override bool TryEnter(int timeout_ms) {
            bool acquired = false;
            bool admitted;
            lock(this) {
                admitted = counter < _max_queue_len;
            }
            if (admitted) {
                acquired = base.TryEnter(timeout_ms);
                if (!acquired) {
                    Logger.Debug($"Access denied by timeout");
                }
            }
            else {
                Logger.Debug($"Queue full ({_max_queue_len} threads), access denied");
            }
            return acquired;
        }
    }
}
