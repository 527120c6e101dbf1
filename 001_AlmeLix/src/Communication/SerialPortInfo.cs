/*
 * Holds descriptive data for one serial port: a full name, a display name and a port number. Each
 * is a plain get/set property with no checks or derived values.
 */
using System;

namespace AlmeLix.Communication
{
    class SerialPortInfo
    {
        #region Private members

        private String mFullName;

        private String mPortName;

        /// <summary>
        /// Stays 0 until it is set, just as both string fields stay null.
        /// </summary>
        private int mPortNumber;

        #endregion

        #region Constructors

        public SerialPortInfo()
        {
        }

        #endregion

        #region Public properties

        public String FullName
        {
            get { return mFullName; }
            set { mFullName = value; }
        }

        /// <summary>
        /// Displayable port name
        /// </summary>
        public String PortName
        {
            get { return mPortName; }
            set { mPortName = value; }
        }

        public int PortNumber
        {
            get { return mPortNumber; }
            set { mPortNumber = value; }
        }
        #endregion
    }
}
