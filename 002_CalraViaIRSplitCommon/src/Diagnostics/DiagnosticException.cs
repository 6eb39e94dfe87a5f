using System;

namespace CalraVia.IRSplit.Common.Diagnostics
{
    /// <summary>
    ///  Super class delle eccezioni diagnostiche
    /// </summary>
    public abstract class DiagnosticException : System.Exception
    {
        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="strMsg"> Testo del msg che si vuol visualizzare </param>
        /// <param name="oInnerException">Eccezione che ha causato l'eccezione corrente</param>
        protected DiagnosticException(string strMsg, Exception oInnerException) : base(strMsg, oInnerException)
        { }
    }
}
