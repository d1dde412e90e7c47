/*
 * Exception whose message HandleException shows directly to the user. Log is false unless it is
 * set through the string/bool constructor or the Log property.
 */
using System;

namespace pridelia.Exception
{
    public class PelnerelCommonException : System.Exception
    {
        private bool log = false;

        public PelnerelCommonException() : base() { 
        }

        public PelnerelCommonException(string message) : base(message)
        {
        }
        public PelnerelCommonException(string message, System.Exception inner) : base(message,inner) { 
        }

        public PelnerelCommonException(string message, bool logException) : base(message)
        {
            log = logException;
        }

        public bool Log
        {
            get { return log; }
            set { log = value; }
        }
        
    }
}
