using System;
using System.Diagnostics.CodeAnalysis;

namespace NUlid.Rng
{
    /// <summary>
    /// Interface for ULID random number generators.
    /// </summary>
    [SuppressMessage("Design", "CA1014", Justification = "We always want this to be in a dll")]
    public interface IUlidRng
    {
        /// <summary>
        /// Generates a random 80-bit byte array, which comprises the randomness element of a ULID.
        /// </summary>
        /// <param name="dateTime">The timestamp, which in some implementations is used as the seed for the random number generator.</param>
        /// <returns>An 80-bit byte array. </returns>
        byte[] GetRandomBytes(DateTimeOffset dateTime);
    }
}
