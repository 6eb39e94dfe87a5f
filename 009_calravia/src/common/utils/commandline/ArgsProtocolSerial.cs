using System;

namespace calravia.common.utils.commandline
{
    /// <summary>
    /// Holds the serial port name for the serial protocol, with no check on the value.
    /// </summary>
    public class ArgsProtocolSerial
    {

        public String PortName { get; private set; }

        #region CONSTRUCTOR

        /// <summary>
        /// Store the serial port name
        /// </summary>
        /// <param name="port">serial port name</param>
        public ArgsProtocolSerial(string port)
        {
            PortName = port;
        }
        #endregion CONSTRUCTOR
    }
}
