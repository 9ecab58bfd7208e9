/*
 * Watches a Windows Forms form's key events and calls registered delegates when a wanted set of
 * keys is held down together, or when a wanted sequence has been pressed and released in order.
 * Key-down appends a timestamped press record and skips auto-repeat of a key that is still held.
 * Key-up marks the newest open record of that key as released. Both then run CheckSubscriptions,
 * which tests each subscription against the shared press list and then trims old released records.
 * Nothing is recorded while there are no subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Utils {
    public class KeyTracker {
        public delegate void KeySequenceDetected();

        /// <summary>
        /// One registration: the keys, in the order they must appear for Consecutive or as a set
        /// for Simultaneous, plus the delegate to call.
        /// </summary>
        struct KeySequenceSubscription {
            public List<Keys> keys;
            public MatchType match_type;
            public KeySequenceDetected detection_delegate;
        }

        public enum MatchType {
            Simultaneous,
            Consecutive
        }

        // Every time a key is pressed, it is added
        // at the end of the array. We track its
        // down time (when each key gets pressed) and
        // its release time (when it gets let go).
        // This allows tracking simultaneous or sequential
        // key presses.
        List<KeyPressData> _pressed_keys;

        // Keep track of registered observers such that
        // if a key sequence of interest is detected
        // this class can call the respective observer's
        // method. Keeps track of the keys we are interested
        // in detecting and the method to call if it shows up.
        List<KeySequenceSubscription> _subscriptions;

        /// <summary>
        /// KeyPreview makes the form receive key events before the focused control, so keys typed
        /// into child controls are tracked as well.
        /// </summary>
        public KeyTracker(Form form) {
            _pressed_keys = new List<KeyPressData>();
            _subscriptions = new List<KeySequenceSubscription>();
            form.KeyPreview = true;
            form.KeyDown += new KeyEventHandler(form_KeyDown);
            form.KeyUp += new KeyEventHandler(form_KeyUp);
        }

        /// <summary>
        /// Empty sequences are dropped without notice. The caller's list is stored by reference,
        /// and registering the same keys twice makes the delegate run twice per match.
        /// </summary>
        public void SubscribeToSequence(List<Keys> sequence, MatchType match_type, KeySequenceDetected function) {
            KeySequenceSubscription subscription = new KeySequenceSubscription();
            if (sequence.Count > 0) {
                subscription.detection_delegate = function;
                subscription.keys               = sequence;
                subscription.match_type         = match_type;

                lock (_subscriptions) {
                    _subscriptions.Add(subscription);
                }
            }
        }

        void form_KeyUp(object sender, KeyEventArgs e) {
            bool found = false;
            if (_subscriptions.Count > 0) {

                lock (_pressed_keys) {
                    // Searching from the end pairs the release with the latest press of that key;
                    // each key-up closes at most one record.
                    for (int i = _pressed_keys.Count - 1;
                        !found && i >= 0;
                        --i) {
                        if (_pressed_keys[i].key == e.KeyCode
                            && !_pressed_keys[i].has_been_released) {
                            _pressed_keys[i].SetReleaseTime();
                            found = true;
                        }
                    }
                }
                CheckSubscriptions();
            }
        }

        void form_KeyDown(object sender, KeyEventArgs e) {
            bool add = true;
            if (_subscriptions.Count > 0) {
                KeyPressData data = new KeyPressData(e.KeyCode);

                lock (_pressed_keys) {
                    if (_pressed_keys.Count > 0) {
                        KeySearch finder = new KeySearch(data.key);
                        KeyPressData is_there = _pressed_keys.FindLast(finder.IsSameKey);

                        // If the key is already "down", do not add a new instance
                        if (is_there != null && !is_there.has_been_released) {
                            add = false;
                        }
                    }
                    if (add) {
                        _pressed_keys.Add(data);
                    }
                }

                // A repeated key-down of a held key adds no record and triggers no check, so
                // holding a combination fires a Simultaneous subscription once, not on every
                // auto-repeat.
                if (add) {
                    CheckSubscriptions();
                }
            }
        }

        void CheckSubscriptions() {
            List<KeyPressData> to_compare_with;
            bool match;
            int max_queue_len = 0;

            if (_subscriptions.Count > 0) {
                lock(_subscriptions) {
                    for (int i = 0; i < _subscriptions.Count; ++i) {
                        match = false;
                        // No sense in considering subscriptions with many more keys than registered
                        max_queue_len = Math.Max(max_queue_len, _subscriptions[i].keys.Count);
                        if (_subscriptions[i].keys.Count <= _pressed_keys.Count) {
                            switch (_subscriptions[i].match_type) {
                                case MatchType.Consecutive:
                                    lock (_pressed_keys) {
                                        // Uses the last keys.Count records; all of them must be
                                        // released, and their keys must equal the subscription's
                                        // keys in order. For [A, B], pressing and releasing A and
                                        // then B fires on B's key-up.
                                        int start = Math.Max(0, _pressed_keys.Count - _subscriptions[i].keys.Count);
                                        to_compare_with = _pressed_keys.Skip(start).ToList();
                                    }
                                    match = true;
                                    for (int j = 0; match && j < to_compare_with.Count; ++j) {
                                        match = to_compare_with[j].has_been_released;
                                    }
                                    for (int j = 0; match && j < _subscriptions[i].keys.Count; ++j) {
                                        match = (_subscriptions[i].keys[j] == to_compare_with[j].key);
                                    }
                                break;
                                case MatchType.Simultaneous:
                                    lock (_pressed_keys) {
                                        to_compare_with = new List<KeyPressData>(_pressed_keys);
                                    }

                                    // Keeps only the keys still held down.
                                    for (int j = 0; j < to_compare_with.Count; ) {
                                        if (to_compare_with[j].has_been_released) {
                                            to_compare_with.RemoveAt(j);
                                        }
                                        else {
                                            j++;
                                        }
                                    }

                                    // Extra held keys do not block a match. Holding Ctrl, S and X
                                    // fires a Ctrl+S subscription, and releasing X fires it again
                                    // while Ctrl and S stay down.
                                    match = to_compare_with.Count >= _subscriptions[i].keys.Count;

                                    for (int j = 0; match && j < _subscriptions[i].keys.Count; ++j) {
                                        KeySearch key_finder = new KeySearch(_subscriptions[i].keys[j]);
                                        int index = to_compare_with.FindIndex(key_finder.IsSameKey);
                                        if (index < 0) {
                                            match = false;
                                        }
                                        else {
                                            to_compare_with.RemoveAt(index);
                                        }
                                    }
                                break;
                                default:
                                    throw new Exception("Unknown MathType");
                            }
                            if (match) {
                                // The delegate runs inside the event handler while _subscriptions
                                // is locked; if it throws, the trimming below is skipped.
                                _subscriptions[i].detection_delegate();
                            }
                        }
                    }
                }
                // max_queue_len is the length of the longest subscription, which is the most
                // records any Consecutive check reads.
                RemoveOlderKeyData(max_queue_len);
            }
        }

        /// <summary>
        /// Removes released records from the front until max_queue_len remain. A still-held key at
        /// the front stops the trimming until it is released.
        /// </summary>
        void RemoveOlderKeyData(int max_queue_len) {
            if (max_queue_len >= 0) {
                lock(_pressed_keys) {
                    while(_pressed_keys.Count > max_queue_len
                        && _pressed_keys[0].has_been_released) {
                        _pressed_keys.RemoveAt(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One key press with DateTime.Now ticks; up_tick stays -1 until release, and has_been_released
    /// reads that.
    /// </summary>
    internal class KeyPressData {
        public long down_tick { get; protected set; }
        public long up_tick { get; protected set; }
        public Keys key { get; protected set; }
        public bool has_been_released { get { return up_tick > 0; } }
        /// <summary>
        /// Returns TimeSpan.MaxValue while the key is held. One tick is 100 ns, so ticks 1,000,000
        /// apart give 0.1 s.
        /// </summary>
        public TimeSpan key_press_length { 
            get {
                TimeSpan retValue = TimeSpan.MaxValue;
                if (has_been_released) {
                    retValue = new TimeSpan(up_tick - down_tick);
                }
                return retValue; 
            } 
        }

        public KeyPressData(Keys k) {
            down_tick = DateTime.Now.Ticks;
            up_tick   = -1;
            key       = k;
        }

        public void SetReleaseTime() {
            up_tick = DateTime.Now.Ticks;
        }
    }

    /// <summary>
    /// Wraps one key so that IsSameKey can serve as the predicate for FindLast and FindIndex.
    /// </summary>
    internal class KeySearch {
        readonly Keys _k;

        public KeySearch(Keys k) {
            _k = k;
        }

        public bool IsSameKey(KeyPressData e) {
            return e.key == _k;
        }
    }
}
