/*
 * Makes a button a markup element that can be serialized. It holds a parameterless client
 * callback, and ButtonEventHandler has an (object, object) signature so it can be attached to an
 * event and forward each press to that callback.
 */
using System.Xml.Serialization;

namespace WinGAEB {
	[XmlType(Namespace = "http://www.tenderdata.example/toBeReleased")]
	public class ButtonMarkupElement : MarkupElement {
		#region constructors
		// needed for XML serialization. Not useful for client. must be public.
		public ButtonMarkupElement()
			: this(null, null) {
		}
		public ButtonMarkupElement(string name, OnPressedType delagateToCall)
			: base(ElementType.btn, name) {
			this.OnPressed = delagateToCall;
		}
		#endregion constructors
		#region me-callbacks
		/// <summary>
		/// If no callback is set, a press does nothing. A deserialized button is in this state,
		/// because OnPressed is XmlIgnore'd and the parameterless constructor passes null.
		/// </summary>
		public void ButtonEventHandler(object sender, object e) {
			if (this.OnPressed != null) this.OnPressed();
			return;
		}
		#endregion me-callbacks
		#region delegate type
		public delegate void OnPressedType();
		#endregion delegate type
		#region member
		[XmlIgnore]public OnPressedType OnPressed; // callback to client
		#endregion member
	}
}
