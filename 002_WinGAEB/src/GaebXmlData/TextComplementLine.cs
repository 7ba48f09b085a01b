namespace GaebXmlData {
    /// <summary>
    /// Hilfsklasse zum Speichern einer von vermutlich 4 Textergänzungszeilen (id="1" .. id="4")
    /// im Langtext einer LV-Position
    /// </summary>
    public class TextComplementLine {
        /// <summary>
        /// The id is stored as the raw string, and neither constructor checks it or limits its
        /// range.
        /// </summary>
        public string _id;
        public string _content;

        public TextComplementLine() {
            this._id = null;
            this._content = null;
        }
        public TextComplementLine(string id, string content) {
            this._id = id;
            this._content = content;
        }
    }
}
