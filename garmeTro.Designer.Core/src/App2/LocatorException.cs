using System;

namespace App2
{
    /// <summary>
    /// Описывает исключение, которое может быть выброшено локатором служб.
    /// </summary>
    public class LocatorException : Exception
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="LocatorException"/>.
        /// </summary>
        public LocatorException()
        {
        }

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="LocatorException"/>.
        /// </summary>
        /// <param name="message">Сообщение об исключении.</param>
        public LocatorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="LocatorException"/>.
        /// </summary>
        /// <param name="message">Сообщение об исключении.</param>
        /// <param name="innerException">Внутреннее исключение.</param>
        public LocatorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
