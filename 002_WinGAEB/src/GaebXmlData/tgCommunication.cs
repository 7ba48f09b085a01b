/*
 * Holds one question-and-answer pair that XML serialization reads and writes as Question and
 * Response elements, and turns it into display tree nodes. A reserved question text doubles as a
 * marker: BuildAllowanceMarker creates it, IsAllowanceMarker detects it, and UpdateTree leaves it
 * out of the tree. Value equality, question-only matching and HasAnswer supply the tests that
 * tgPrjInfo.Merge uses to combine communication lists.
 */
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.Import;
using WinGAEB.ImExport;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace GaebXmlData {
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgCommunication : object {
        [XmlIgnore]
        public const string AllowanceMarkerString = "wingaeb xml Abrechnungs-LV";

        private string questionField;

        private string responseField;

        public tgCommunication() {
            this.questionField = null;
            this.responseField = null;
        }

        public static tgCommunication BuildAllowanceMarker()
        {
            return new tgCommunication() { Question = AllowanceMarkerString };
        }

        public bool IsAllowanceMarker() {
            return (this.Question != null && this.Question.StartsWith(AllowanceMarkerString));
        }

        /// <summary>
        /// Strings are immutable, so sharing the references is enough; a null source field leaves
        /// the new field at its default null.
        /// </summary>
        public tgCommunication(tgCommunication src) {
            if (src.questionField != null) {
                this.questionField = src.questionField;
            }
            if (src.responseField != null) {
                this.responseField = src.responseField;
            }
        }

        /// <summary>
        /// Two null references are equal and one null is unequal; otherwise Question and Response
        /// must both match by string value, with null matching only null.
        /// </summary>
        public static bool operator ==(tgCommunication op1, tgCommunication op2)
        {
            if (ReferenceEquals(op1, null) || ReferenceEquals(op2, null)) return ReferenceEquals(op1, op2);
            bool temp1 = (op1.questionField == null);
            bool temp2 = (op2.questionField == null);
            bool cond1 = ((temp1 && temp2) ||
                          (!temp1 && !temp2 && (op1.questionField == op2.questionField)));
            bool temp3 = (op1.responseField == null);
            bool temp4 = (op2.responseField == null);
            bool cond2 = ((temp3 && temp4) ||
                          (!temp3 && !temp4 && (op1.responseField == op2.responseField)));
            return (cond1 && cond2);
        }

        public static bool operator !=(tgCommunication op1, tgCommunication op2)
        {
            return !(op1 == op2);
        }

        /// <summary>
        /// Compares only Question and ignores Response; Merge passes it as a Predicate, so a list
        /// search finds the first entry asking the same question.
        /// </summary>
        public bool sameQuestion(tgCommunication op2)
        {
            bool temp1 = (this.questionField == null);
            bool temp2 = (op2.questionField == null);
            bool cond1 = ((temp1 && temp2) ||
                          (!temp1 && !temp2 && (this.questionField == op2.questionField)));
            return cond1;
        }

        public bool HasAnswer()
        {
            // An empty response counts as no answer, the same as null.
            return (this.responseField != null && this.responseField.Length > 0);
        }

        /// <summary>
        /// Adds a "Frage" child under treeNode holding the question, with an "Antwort" child under
        /// it when the response is non-empty; an empty question or the allowance marker adds
        /// nothing.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            if ((this.Question != null && this.Question.Length > 0) && !IsAllowanceMarker()) {
                DataClass questionNode = new DataClass(parentInfo.VatRateCenter);
                questionNode.Name = "Frage";
                questionNode.LongTextString = this.Question;
                treeNode.AddChild(questionNode);

                if ((this.Response != null) && (this.Response.Length > 0)) {
                    DataClass responseNode = new DataClass(parentInfo.VatRateCenter);
                    responseNode.Name = "Antwort";
                    responseNode.LongTextString = this.Response;
                    questionNode.AddChild(responseNode);
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string Question {
            get {
                return this.questionField;
            }
            set {
                this.questionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string Response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
    }
}
