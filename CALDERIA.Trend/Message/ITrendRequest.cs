namespace CALDERIA.Trend.Message
{
    /// <summary>An interface for trend requests.</summary>
    public interface ITrendRequest : ITrendData
    {
        /// <summary>
        /// Checks a received message against this request.
        /// </summary>
        void ValidateResponse(ITrendData response);
    }
}
