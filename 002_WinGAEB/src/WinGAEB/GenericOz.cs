namespace WinGAEB
{
    /// <summary>
    /// Ordnungszahl eines Baumknotens außerhalb der LV-Gliederung (Kopfdaten, LV, Zusatztexte).
    /// </summary>
    public class GenericOz
    {
        /// <summary>
        /// Only one ordinal level is kept, because these nodes sit outside the multi-level LV
        /// outline.
        /// </summary>
        public int Level0 { get; set; }
    }
}
