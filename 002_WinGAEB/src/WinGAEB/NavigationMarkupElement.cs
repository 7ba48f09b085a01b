using System;
using WinGAEB.DataObjects;
using System.Xml.Serialization;
using System.Diagnostics;

namespace WinGAEB
{
    [XmlType(Namespace = "http://www.lv-viewer.example/toBeReleased")]
    public class NavigationMarkupElement : MarkupElement
    {
        #region Constants
        public const string sSignFile = "file://";
        public const string sSignHttp = "http://";
        #endregion
        #region Private Fields
        private string _path;
        #endregion
        #region Public Type Definitions
        public delegate void OnPressedType(object sender, object e, string path);
        /// <summary>
        /// A delegate cannot be XML-serialized, so the handler must be reattached after
        /// deserializing.
        /// </summary>
        [XmlIgnore]
        public OnPressedType OnPressed;
        #endregion

        #region Public Properties
        public string Path { get { return _path; } set { _path = value; } }
        #endregion

        #region Constructor
        /// <summary>
        /// A parameterless constructor is required by XmlSerializer. Path and handler stay null, so
        /// clicks do nothing until they are set.
        /// </summary>
        public NavigationMarkupElement()
            : this(null, null, null)
        {
        }
        public NavigationMarkupElement(string name, string path, OnPressedType delagateToCall) :
            base(ElementType.lnk, name)
        {
            this.OnPressed = delagateToCall;
            this._path = path;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Forwards the stored path to the handler; without a handler the click is ignored.
        /// </summary>
        public void LinkEventHandler(object sender, object e)
        {
            // now delagate to central file link code in main window class
            // if an handler ist set
            if (this.OnPressed != null)
            {
                this.OnPressed(sender, e, this._path);
            }
            // else noo code is used for navigating !
        }
        #endregion

        #region Link Behaiviour code
        /// <summary>
        /// Opens the linked file with its associated application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="name"></param>
        public static void FileLink_RequestNavigate(object sender, object e, string name)
        {
            // Exceptions from Process.Start, such as a missing file or no associated application,
            // propagate to the caller.
            ProcessStartInfo sinfo = new ProcessStartInfo(name);
            Process.Start(sinfo);
        }
        /// <summary>
        /// Opens the linked address with its associated application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="name"></param>
        public static void HyperLink_RequestNavigate(object sender, object e, string name)
        {
            Process.Start(new ProcessStartInfo(name));
        }
        #endregion
    }
}
