// Stand-in for the Habanero framework's business object exceptions (Habanero.BO), written from UseCaseManager's calls alone.
using System;

namespace Habanero.BO
{
    public class BusinessObjectNotFoundException : Exception
    {
        public BusinessObjectNotFoundException(string message) : base(message)
        {
        }
    }

    public class BusObjDeleteConcurrencyControlException : Exception
    {
        internal BusObjDeleteConcurrencyControlException(string message) : base(message)
        {
        }
    }

    public class BusObjectInAnInvalidStateException : Exception
    {
        internal BusObjectInAnInvalidStateException(string message) : base(message)
        {
        }
    }

    public class BusinessObjectReferentialIntegrityException : Exception
    {
        internal BusinessObjectReferentialIntegrityException(string message) : base(message)
        {
        }
    }
}
