namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Defines a callback that is executed when the result becomes available
    /// </summary>
    ///
    /// @param <R> the type of callback
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Handle the result
        /// </summary>
        void onResult(R arg_Result_1);
    }
}
