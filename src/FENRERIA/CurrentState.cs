/*
 * Declares five enum states, ChooseFiles through Done, whose default underlying values run 0 to 4.
 */
using System.Windows.Forms;

namespace FENRERIA
{
	public enum CurrentState
	{
		ChooseFiles,
		SetFormat,
		Ready,
		Busy,
		Done,
	}
}
