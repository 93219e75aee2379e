/*
 * Holds one static Hashtable, Items, shared process-wide and null until some code assigns it.
 */
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

internal class ObjectCache
{
	internal static Hashtable Items;
}
