// Stand-in for the script runtime's host library utopiat.Host, a host program that no registry
// serves: only the members that the 特殊フォルダ plug-in uses.
using System;

namespace Produire
{
    /// <summary>
    /// Marks a class whose methods scripts call without creating an instance.
    /// </summary>
    public interface IProduireStaticClass
    {
    }

    /// <summary>
    /// An error that is handed to the script with its message.
    /// </summary>
    public class ProduireException : Exception
    {
        public ProduireException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Binds a method to a script phrase on the subject, with the particle that follows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class 自分Attribute : Attribute
    {
        public 自分Attribute(string particle)
        {
        }
    }

    /// <summary>
    /// Binds a parameter to the particle で in the script phrase.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class でAttribute : Attribute
    {
    }
}
