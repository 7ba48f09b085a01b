/*
 * Names UI view states, with Unknown as zero (the default for an unset value) and the rest
 * numbered 1 to 4.
 */
namespace WinGAEB.DataObjects
{
	public enum UIViewState {
		Unknown = 0,
		All,
		Structure,
		PositionList,
		Compilation,
		
	};
}
