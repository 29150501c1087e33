/*
 * Exception type with the usual empty, message, and message-plus-inner constructors, each passing
 * its arguments to Exception.
 */
using System;

namespace SolmeNex.GraphQL.ClientInterface
{
    public class NotInitializedException : Exception
    {
        public NotInitializedException() { }
        public NotInitializedException(string message) : base(message) { }
        public NotInitializedException(string message, Exception inner) : base(message, inner) { }
    }

}
