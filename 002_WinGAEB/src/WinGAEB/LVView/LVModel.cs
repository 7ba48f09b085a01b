/*
 * Declares the callback signature for selection changes, which passes the sender and the newly
 * selected DataClass.
 */
namespace WinGAEB.LVView
{
    public delegate void OnSelectedItemChanged(object sender, DataClass dataClass);
}
