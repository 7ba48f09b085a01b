namespace QUT.Gppg {
    /// <summary>
    /// The instance is the new span, and last is the existing one passed in.
    /// </summary>
    public interface IMerge<TSpan>
    {
        /// <summary>
        /// Merge new span information with existing span information
        /// </summary>
        TSpan Merge(TSpan last);
    }
}
