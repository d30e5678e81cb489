/*
 * An exception type for a language problem, with the three usual constructors passing the message
 * and the inner exception on to Exception.
 */
using System;

namespace garmeTro.Core.Entities.Sop.Localisation {
    public class InvalidLanguageException : Exception {
        public InvalidLanguageException() { }
        public InvalidLanguageException(string message) : base(message) { }
        public InvalidLanguageException(string message, Exception innerEx) : base(message, innerEx) { }
    }
}
