/*
 * Keeps a quantity field's EditableIfX86Locked flag in step with a group of percentage fields. The
 * flag is set to true as soon as any group field gets content, and cleared only when every group
 * field is empty again. Each group field's PropertyChanged event sends Content changes to
 * LockOrUnlock. Call AddQtyField before AddGroupField, because while no quantity field is set, the
 * check on each added field does nothing.
 */
using System.Collections.Generic;

namespace WinGAEB
{
    internal class RadioGroupEditable : List<BidirectionalMarkupElement>
    {
        /// <summary>
        /// While this is null, LockOrUnlock does nothing.
        /// </summary>
        private BidirectionalMarkupElement _qtyField;

        public void OnMemberPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Content changes can alter the lock, so other property changes are ignored.
            if (e.PropertyName == "Content")
            {
                BidirectionalMarkupElement fieldThatChanged = sender as BidirectionalMarkupElement;
                this.LockOrUnlock(fieldThatChanged);
            }
        }
        public void LockOrUnlock(BidirectionalMarkupElement fieldThatChanged)
        {
            if (fieldThatChanged != null && _qtyField != null)
            {
                if (_qtyField.EditableIfX86Locked)
                {
                    if (string.IsNullOrEmpty(fieldThatChanged.Content))
                    {   // Wenn fieldThatChanged geleert oder gar nicht befüllt wurde
                        // und alle anderen Prozent-Felder auch leer bleiben => muss das Feld Menge Abr wieder freigeschaltet werden
                        bool canBeUnlocked = true;
                        // Example: with fields A and B, clearing A while B holds "10" keeps the
                        // flag true; once B is cleared too, the flag turns false.
                        foreach (BidirectionalMarkupElement markupToCheck in this)
                        {
                            if (!string.IsNullOrEmpty(markupToCheck.Content))
                            {
                                canBeUnlocked = false;
                                break;
                            }
                        }
                        if (canBeUnlocked)
                        {
                            _qtyField.EditableIfX86Locked = false;
                            _qtyField.ToolTipText = "Abrechnungsmenge";
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(fieldThatChanged.Content))
                    {   // Die Menge muss sofort die Sperre bekommen wenn irgend ein Feld mit Prozent-Wert befüllt wird.
                        _qtyField.EditableIfX86Locked = true;
                        _qtyField.ToolTipText = "Abrechnungsmenge";
                    }
                }
            }
        }
        public void AddGroupField(BidirectionalMarkupElement item)
        {
            // Only fields added here are watched, since the list's plain Add registers no handler.
            item.PropertyChanged+=this.OnMemberPropertyChanged;
            this.Add(item);
            // Applies the lock at once if the new field already holds content.
            this.LockOrUnlock(item);
        }
        public void AddQtyField(BidirectionalMarkupElement item)
        {
            this._qtyField = item;
        }
    }
}
