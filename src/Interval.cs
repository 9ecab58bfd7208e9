/*
 * Holds a min and max of any type, fixed at construction; nothing checks that min does not exceed
 * max.
 */
namespace Utils {
    public class Interval<T> {
        private T _min;
        public T max {
            get { return _max; }
        }
        private T _max;
        public T min {
            get { return _min; }
        }

        public Interval(T min, T max) {
            _min = min;
            _max = max;
        }
    }
}
