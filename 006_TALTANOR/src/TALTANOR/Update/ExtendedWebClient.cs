/*
 * Applies a configurable timeout in milliseconds to every request this WebClient builds, with a
 * default of 100000, which is 100 seconds.
 */
using System;
using System.Net;

namespace TALTANOR.Update
{
    public class ExtendedWebClient : WebClient
    {
        private int _Timeout;
        public int Timeout
        {
            get
            {
                return _Timeout;
            }
            set
            {
                _Timeout = value;
            }
        }

        public ExtendedWebClient()
        {
            this.Timeout = 100000;
        }
        protected override WebRequest GetWebRequest(Uri address)
        {
            // Timeout is read as each request is built, so a change affects only later requests.
            WebRequest objWebRequest = base.GetWebRequest(address);
            if (objWebRequest != null)
            {
                objWebRequest.Timeout = this.Timeout;
            }
            return objWebRequest;
        }
    }
}
