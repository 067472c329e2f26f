// Stand-in for the Habanero framework's Habanero.Base.Exceptions namespace (written from UseCaseManager's calls alone).
using System;

namespace Habanero.Base.Exceptions
{
    public class UserException : Exception
    {
        public UserException(string message) : base(message)
        {
        }
    }

    public class HabaneroDeveloperException : Exception
    {
        public HabaneroDeveloperException(string message, string developerMessage)
            : base(string.IsNullOrEmpty(developerMessage) ? message : message + " " + developerMessage)
        {
        }
    }
}
