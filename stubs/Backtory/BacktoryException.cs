// Stand-in for the game's server (Backtory) client SDK: the error a failed server call gives.
using System;

namespace Backtory.Core.Exceptions
{
    public class BacktoryException : Exception
    {
        public BacktoryException(string message) : base(message)
        {
        }
    }
}
