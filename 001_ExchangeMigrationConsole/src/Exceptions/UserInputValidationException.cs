/*
 * Exception that carries only a message, for failed validation of user input.
 */
using System;

namespace ExchangeMigration.Console.Exceptions
{
    public class UserInputValidationException : System.Exception
    {
        public UserInputValidationException(String message)
            : base(message)
        {
        }
    }
}
