using System;
using System.IO.Ports;
using System.Threading;
using static Utils.DataUtils;
using static Utils.Waiter;

namespace Utils
{
    /// <summary>
    /// Checks whether a named port can be opened. The open attempt runs on its own thread, so a
    /// blocking Open stalls only that thread.
    /// </summary>
    public class SerialPortAvailabilityChecker
    {
        private SerialPort _sp = null;
        private TriStateBool _is_available;

        //------------------------------------------

        public string name { get; protected set; }

        //------------------------------------------

        public SerialPortAvailabilityChecker(string name_)
        {
            name = name_;
        }

        //------------------------------------------

        ~SerialPortAvailabilityChecker()
        {
            // Exceptions are swallowed because a finalizer must not throw.
            try { _sp.Close(); } catch { }
            _sp = null;
        }

        //------------------------------------------

        public bool IsAvailable()
        {
            SerialPort sp;
            // Reset before the thread starts, so a result from an earlier call is never read as
            // this one's: a thread left from an earlier call tests its own port, and writes no
            // state once that port is no longer the current one.
            lock (this)
            {
                sp = _sp = new SerialPort(name);
                _is_available = TriStateBool.Unknown;
            }

            Thread thread = new Thread(() => TestAvailability(sp));

            thread.Start();

            // Pumps UI messages for up to 500 ms. If the thread has not finished by then, the
            // state stays Unknown, the call returns false, and the thread keeps running.
            WaitForConditionWithTimeout(_is_available_Updated, 500);

            thread = null;

            return (_is_available == TriStateBool.True);
        }

        //------------------------------------------

        private bool _is_available_Updated()
        {
            // Any nonzero state counts as a result, so TriStateBool.Unknown must stay the zero
            // value.
            return (_is_available != 0);
        }

        //------------------------------------------

        private void TestAvailability(SerialPort sp)
        {
            // this test blocks when the serial port is not available, and remains blocked
            // being the object unable to release the resource, so we must execute this portion 
            // of code in another thread just in case that it takes too long to try to open
            // the serial port which could bring dllmTune (the plugin host process) to hang

            TriStateBool is_available;

            try
            {
                sp.Open();

                if (sp.IsOpen)
                {
                    sp.Close();

                    is_available = TriStateBool.True;
                }
                else
                {
                    is_available = TriStateBool.False;
                }
            }
            catch (Exception)
            {
                is_available = TriStateBool.False;
            }

            lock (this)
            {
                if (sp == _sp)
                    _is_available = is_available;
            }
        }
    }
}
