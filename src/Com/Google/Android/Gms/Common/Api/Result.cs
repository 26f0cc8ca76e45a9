namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// A result object from an API call
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Gets the call status.
        /// </summary>
        ///
        /// @return the status.
        Status getStatus();
    }
}
